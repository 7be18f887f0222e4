using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using IDAutomation.Windows.Forms.LinearBarCode;

namespace ZenriLor
{
    /// <summary>
    /// The office's order forms, one page for each photo, in the Lordedor layout: the photo in its two boxes, the subject
    /// and job beside them, and the photo id as a barcode at the foot.
    /// </summary>
    internal static class OrderForms
    {
        private static readonly OrderFormLayout layout = new VelsaViaOrderFormLayout_Lordedor();
        private static Job job;
        private static Client client;
        private static List<PhotoSubject> forms;
        private static int formIndex;

        /// <summary>
        /// The order forms' own paper, the layout's page size (in hundredths of an inch).
        /// </summary>
        internal static PaperSize Paper
        {
            get { return new PaperSize("Order form", (int)(layout.PageSize.Width / Constants.mmPerInch * 100), (int)(layout.PageSize.Height / Constants.mmPerInch * 100)); }
        }

        /// <summary>
        /// Parameters by position: job, client, the photos with their subjects.
        /// </summary>
        internal static void Setup(params object[] printParameters)
        {
            job = (Job)printParameters[0];
            client = (Client)printParameters[1];
            forms = (List<PhotoSubject>)printParameters[2];
            formIndex = 0;
        }

        /// <summary>
        /// Renders the next form; true while more remain.
        /// </summary>
        internal static bool RenderPages(Graphics page)
        {
            page.PageUnit = GraphicsUnit.Millimeter;
            PhotoSubject form = forms[formIndex++];
            string photoPath = Path.Combine(Utility.GetDeliveryFolderPath(job, client, Global.LowResPhotoFolderName),
                form.Subject.SubjectId == null ? "Unindexed Photos" : "Indexed Photos", Utility.ReplaceInvalidFileSystemCharacters(form.Photo.NormalSubjectId) + ".jpg");
            RectangleF box1 = new RectangleF(layout.PhotoBox1Pos.PointF, layout.PhotoBox1Size.SizeF);
            RectangleF box2 = new RectangleF(layout.PhotoBox2Pos.PointF, layout.PhotoBox2Size.SizeF);
            using (Font font = new Font("Microsoft Sans Serif", 11 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World))    // 11 points
            {
                if (File.Exists(photoPath))
                    using (Image photo = Image.FromFile(photoPath))
                        foreach (RectangleF box in new[] { box1, box2 })
                        {
                            float scale = System.Math.Min(box.Width / photo.Width, box.Height / photo.Height);
                            page.DrawImage(photo, box.X, box.Y, photo.Width * scale, photo.Height * scale);
                        }
                else
                    page.DrawString("No photo", font, Brushes.Black, box1);
                page.DrawRectangle(new Pen(Color.Black, .5F), box1.X, box1.Y, box1.Width, box1.Height);
                page.DrawRectangle(new Pen(Color.Black, .5F), box2.X, box2.Y, box2.Width, box2.Height);
                string subjectText = form.Subject.SubjectId == null ? "Photo matched to no subject"
                    : string.Format("{0}, {1}\nId {2}\nGrade {3}  {4}", form.Subject.LastName, form.Subject.FirstName, form.Subject.SubjectId, form.Subject.Grade, form.Subject.GroupName);
                page.DrawString(string.Format("{0}\nJob {1}\n\n{2}\n\nPhoto {3:D12}", client.Name, job.JobNumber, subjectText, form.Photo.PhotoKey),
                    font, Brushes.Black, box1.Right + 8, box1.Top);
            }
            using (Barcode barcode = new Barcode { SymbologyID = Barcode.Symbologies.Code128, Code128Set = Barcode.Code128CharacterSets.SetC, ShowText = true,
                XDimensionCM = "0.03", BarHeightCM = "1", LeftMarginCM = "0", TopMarginCM = "0", Resolution = Barcode.Resolutions.Custom, ResolutionCustomDPI = Printer.Resolution.DPInchX.ToString() })
            {
                barcode.DataToEncode = form.Photo.PhotoKey.ToString("D12");
                // The barcode is placed in the printer's pixels.
                Point barcodeOrigin = (layout.Barcode3BoxPos * Printer.Resolution.DPMilliXY).Point;
                barcode.PaintOnGraphics(page, barcodeOrigin.X, barcodeOrigin.Y);
            }
            return formIndex < forms.Count;
        }
    }
}
