/*
 * Prepares and draws a one-page photo order form. A setup runs on a background thread, reads six
 * positional parameters, picks a layout and fills this class's static fields with millimetre
 * positions, printer-pixel positions, resampled bitmaps and rotation matrices. The top-first setup
 * keeps everything upright, while the bottom-first setup mirrors positions through the page and
 * turns images, barcodes and text by 180 degrees. Paper and RenderPage both join the setup thread
 * before reading that state, so one of the Setup methods must be called first, and a new Setup
 * aborts any setup still running. RenderPage then draws all parts onto the page in millimetre
 * units, and generateQRCode derives the QR content from the GUID-based id and the photo barcode
 * number.
 */
#define DEBUG
#define TRACE

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Text;
using System.Threading;

using IDAutomation.Windows.Forms.LinearBarCode;

using CapSure.Properties;

namespace CapSure
{
    /// <summary>
    /// All state is static, so only one form is prepared at a time, and each setup overwrites what
    /// the previous one wrote.
    /// </summary>
    static class OrderForm
    {
        #region variables

        // constructor variables passed to this class

        static object[] printParameters;
        static Printer.LayoutId layoutId;                  // 1=square, 2=lordedor demo
        static string jobNumber;                          // 12-digit imageId in PicSureCommon.cs
        static string siteName;
        static Guid capsureGuid;                           // 48-bit unique number or never-used GUID
        static string photoBarcodeNumber;                 // 12-digit files imageCode, unique for photo
        static Image photoImage;

        // printing thread (background) variables

        static OrderFormLayout layout;
        /// <summary>
        /// Null until the first Setup call; Paper and RenderPage dereference it, so calling either
        /// before any setup throws a NullReferenceException.
        /// </summary>
        static Thread printSetupThread = null;

        /// <summary>
        /// Unit bar width rounded up to whole printer pixels along Y, so every bar prints with the
        /// same pixel count.
        /// </summary>
        static int barWidthPixels;
        /// <summary>
        /// The barcode component takes its sizes as centimetre strings; setupBarcodeDimensions
        /// fills these and RenderPage copies them onto the shared barcode.
        /// </summary>
        static string barcodeXDimensionCM;
        static string barcodeBarHeightCM;
        static string barcodeLeftMarginCM;
        static string barcodeTopMarginCM;
        /// <summary>
        /// Unit bar size in mm after the width has been snapped to whole pixels; its Height is the
        /// bar height that both setups subtract from the photo boxes to leave room for a barcode.
        /// </summary>
        static SuperSize barcodeUnitBarSize;
        /// <summary>
        /// Reduced photo box used by the bottom-first setup; the top-first setup uses imageBoxSize
        /// for the same purpose.
        /// </summary>
        static SuperSize photoBoxSize;
        /// <summary>
        /// Fractions of the source photo size kept for photo 1 and photo 2; multiplied with the
        /// photo size they give each crop size in source pixels.
        /// </summary>
        static SuperSize cropFactors1;
        static SuperSize cropFactors2;

        /// <summary>
        /// Scratch matrix shared by both setups: each use Resets it, adds at most one rotation and
        /// stores a Clone, so the stored transforms don't change when it is reused.
        /// </summary>
        static Matrix transformMatrix = new Matrix();
        /// <summary>
        /// Barcode quiet zones and top and bottom margins in mm; the bottom also holds the
        /// barcode's text margin.
        /// </summary>
        static MarginsF barcodeMargins;

        /// <summary>
        /// Crop rectangle in source pixels, reused for photo 1 and then photo 2.
        /// </summary>
        static SuperRectangle photoCropRect;
        static SuperSize imageBoxSize;
        /// <summary>
        /// Millimetres per source pixel of the order-form image.
        /// </summary>
        static float scaleFactor;
        /// <summary>
        /// Fraction of photo 2's height at which the watermark starts.
        /// </summary>
        static float watermarkOffsetFactorY;
        static float watermarkPositionX;
        static float watermarkAngle;

        /// <summary>
        /// Order-form image resampled to print resolution; it is built only while still null, so it
        /// is made once and then reused by later setups.
        /// </summary>
        static Image orderFormImage;
        static SuperPoint orderFormPos;
        static SuperSize orderFormSize;
        static Matrix orderFormTransform;

        /// <summary>
        /// Cropped photo 1 resampled to printer pixels; its position and size are in mm relative to
        /// the printable area.
        /// </summary>
        static Image photoImage1;
        static SuperPoint photoImage1Pos;
        static SuperSize photoImage1Size;
        static RectangleF photoImage1Crop = RectangleF.Empty;

        static Image photoImage2;
        static SuperPoint photoImage2Pos;
        static SuperSize photoImage2Size;
        static RectangleF photoImage2Crop = RectangleF.Empty;

        /// <summary>
        /// Content encoded in the QR code; RenderPage also prints it without its first eight
        /// characters.
        /// </summary>
        static string qrContentUrl;
        static Bitmap qrCodeImage;

        /// <summary>
        /// Barcode 1 position in mm, the same point in printer pixels for PaintOnGraphics, and its
        /// rotation.
        /// </summary>
        static SuperPoint barcode1Pos;
        static Point barcode1PosPix;
        static Barcode.RotationAngles barcode1Angle;
        static SuperPoint barcode2Pos;
        static Point barcode2PosPix;
        static Barcode.RotationAngles barcode2Angle;
        static SuperPoint barcode3Pos;
        static Point barcode3PosPix;
        static Barcode.RotationAngles barcode3Angle;
        static string watermarkText;
        static SuperPoint watermarkPos;
        static Matrix watermarkTransform;
        static Matrix jobNumberTransform;
        static SuperPoint jobNumberPos;
        static Matrix qrCodeTransform;
        static SuperPoint qrCodePos;
        static SuperSize qrCodeSize;
        static Matrix envelopeTransform;
        static SuperPoint envelopePos;
        static SuperSize envelopeSize;
        static Matrix returnAddressTransform;
        static SuperPoint returnAddressPos;

        /// <summary>
        /// One barcode object serves all three barcodes: Code 128 set C with a check character.
        /// RenderPage overwrites its sizes, data, resolution, text flag and angle before each
        /// paint, so the order of those assignments matters.
        /// </summary>
        static readonly Barcode barcode = new IDAutomation.Windows.Forms.LinearBarCode.Barcode
        {
              SymbologyID = Barcode.Symbologies.Code128
            , Code128Set = Barcode.Code128CharacterSets.SetC
            , Resolution = Barcode.Resolutions.Screen
            , CheckCharacter = true
            , CheckCharacterInText = false
            , ShowText = false
        };
        /// <summary>
        /// Full barcode width in mm including both quiet zones; used to centre the photo barcodes
        /// along a photo edge.
        /// </summary>
        static float barcodeWidth;

        #endregion variables

        #region public interface

        /// <summary>
        /// Starts the upright setup on a background thread and returns at once. The parameters must
        /// be, in order: a Printer.LayoutId, a job number string, a site name string, a Guid, a
        /// photo barcode number string, and an Image that is a Bitmap. A wrong type fails in the
        /// setup thread, not here.
        /// </summary>
        public static void SetupTopFirst(
            /* see above order*/
            params object[] printParameters)
        {
            invokeSetup(setupTopFirstThread, printParameters);
        }

        /// <summary>
        /// Parameters in the same order as SetupTopFirst.
        /// </summary>
        public static void SetupBottomFirst(
            /* see above order*/
            params object[] printParameters)
        {
            // Starts the 180-degree setup the same way.
            invokeSetup(setupBottomFirstThread, printParameters);
        }

        /// <summary>
        /// The paper of the layout that the setup chose.
        /// </summary>
        internal static PaperSize Paper
        {
            get
            {
                // Waits for the setup to finish, so layout is the one that setup chose.
                printSetupThread.Join();
                // PaperSize takes hundredths of an inch; if mmPerInch is 25.4, a 210 mm side gives
                // 210 / 25.4 * 100 = 826.7, and the cast truncates it to 826.
                return new PaperSize("Order form", (int)(layout.PageSize.Width / Constants.mmPerInch * 100), (int)(layout.PageSize.Height / Constants.mmPerInch * 100));
            }
        }

        static void invokeSetup(ParameterizedThreadStart setupThreadStart, object[] printParameters)
        {
            // A setup still running is writing the same static fields, so it is stopped before a
            // new one starts.
            if (printSetupThread != null && printSetupThread.IsAlive)
            {
                // Abort raises ThreadAbortException inside the running setup, and Join waits until
                // it has ended.
                printSetupThread.Abort();
                try
                {
                    printSetupThread.Join();
                }
                catch (Exception e)
                {
                    // A failed join is only reported in a message box; the new setup still starts
                    // after it.
                    MessageBox.Show("thread join error: " + e.Message + "\nthread state: "+ printSetupThread.ThreadState.ToString() );
                }
            }
            printSetupThread = new Thread(setupThreadStart);
            printSetupThread.Name = "PicSure.OrderFormPrintSetup";
            // As a background thread it doesn't keep the process alive, and it runs below the UI
            // thread's priority.
            printSetupThread.IsBackground = true;
            printSetupThread.Priority = ThreadPriority.BelowNormal;
            // The array reaches the setup method as its single object argument.
            printSetupThread.Start(printParameters);
        }

        /// <summary>
        /// Does NOT rotate images and barcodes 180 degrees
        /// </summary>
        /// <param name="printParameterArray"></param>
        static void setupTopFirstThread(object printParameterArray)
        {
            // Unpacks by position; each cast throws if the caller passed a different type at that
            // index.
            printParameters = (object[])printParameterArray;
                   layoutId = (Printer.LayoutId) printParameters[0];                 // 1=square, 2=lordedor demo
                  jobNumber = (string)           printParameters[1];                 // 12-digit imageIds PicSureCommon.cs
                   siteName = (string)           printParameters[2];
                capsureGuid = (Guid)           printParameters[3];                 // 48-bit unique number or never-used GUID
            photoBarcodeNumber = (string)         printParameters[4];                 // 12-digit files imageCode, unique for photo
                 photoImage = (Image)           printParameters[5];

            // Any layout id other than Square or LordedorDemo stops setup with an exception, and
            // nothing after this point is computed.
            switch (layoutId)
            {
                case Printer.LayoutId.Square:
                    layout = new PicSureOrderFormLayout_Square();
                    break;
                case Printer.LayoutId.LordedorDemo:
                    layout = new PicSureOrderFormLayout_Lordedor();
                    break;
                default:
                    throw new ApplicationException("Invalid print layout setting!");
            }


            // Both photos come from the same source, but each layout proportion can give a
            // different crop.
            cropFactors1 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion1, layout.PhotoCropFactor1);
            cropFactors2 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion2, layout.PhotoCropFactor2);
            // Needs layout to be set, because it reads the layout's bar sizes. It must also run
            // before the photo boxes below are reduced by barcodeUnitBarSize.Height.
            setupBarcodeDimensions();

            if (PicSureCommon.OrderFormImage != null && orderFormImage == null)
            {
                float orderFormWidthMM = 135f;
                // For example, a source 1350 pixels wide gives 0.1 mm per pixel, so a 1000-pixel
                // height becomes 100 mm.
                scaleFactor = orderFormWidthMM / PicSureCommon.OrderFormImage.Width;
                orderFormSize   = SuperSize.From(PicSureCommon.OrderFormImage.Size) * scaleFactor;
                // Right-aligns the form within the printable width, at the top of the page.
                orderFormPos    = new SuperPoint(layout.PageSize.Width - Printer.Margins.LeftRight - orderFormSize.Width, 0);
                // Resamples the form to the printer-pixel count of its mm size, so drawing it
                // doesn't scale again at print time.
                orderFormImage = new Bitmap(PicSureCommon.OrderFormImage, (orderFormSize * Printer.Resolution.DPMilliXY).Size);
                transformMatrix.Reset();
                // Identity transform: the form is drawn upright.
                orderFormTransform = transformMatrix.Clone();
            }

            // Create photoImage1 cropped from photoImage
            photoCropRect.Size       = photoImage.Size * cropFactors1;
            // Centres the crop: a 4000x3000 photo with a 3000x3000 crop gives location (500, 0).
            photoCropRect.Location   = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
            // The cast requires the parameter to be a Bitmap; the clone has 24-bit RGB pixels.
            photoImage1              = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            imageBoxSize = layout.PhotoBox1Size;
            // A portrait source puts the barcode beside the photo, so the box loses width; a
            // landscape source puts it below, so the box loses height. Either way it is reduced by
            // the bar height.
            if (photoImage.Width < photoImage.Height) imageBoxSize.Width -= barcodeUnitBarSize.Height;
            else                                     imageBoxSize.Height -= barcodeUnitBarSize.Height;
            // The printed photo size comes from the crop size and the reduced box.
            photoImage1Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, imageBoxSize);
            // fixup printer margins
            photoImage1Pos  = layout.PhotoBox1Pos + new SuperPoint(1.5f, 1.5f) - Printer.Margins.LeftTopCorner;

            // Replaces the full-resolution crop with one resampled to the printer pixels of
            // photoImage1Size.
            photoImage1 = new Bitmap(photoImage1, (photoImage1Size * Printer.Resolution.DPMilliXY).Size);

            // Create photoImage2 cropped from photoImage
            photoCropRect.Size       = photoImage.Size * cropFactors2;
            photoCropRect.Location   = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
            photoImage2              = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            imageBoxSize = layout.PhotoBox2Size;
            if (photoImage.Width < photoImage.Height) imageBoxSize.Width  -= barcodeUnitBarSize.Height;
            else                                     imageBoxSize.Height -= barcodeUnitBarSize.Height;
            photoImage2Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, imageBoxSize);
            // fixup printer margins
            photoImage2Pos  = layout.PhotoBox2Pos + new SuperPoint(1.5f, 1.5f) - Printer.Margins.LeftTopCorner;

            photoImage2 = new Bitmap(photoImage2, (photoImage2Size * Printer.Resolution.DPMilliXY).Size);

            // for top first print paddle, they are longways.. width and height are horizontal and vertical but we want to print on width
            if (photoImage1Size.Width < photoImage1Size.Height)
            {
                // Portrait photo: the barcode sits 1.5 mm right of it and is centred on its
                // height. A 40 mm photo with a 30 mm barcode starts 5 mm down.
                barcode1Pos    = new SuperPoint(photoImage1Pos.X + photoImage1Size.Width + 1.5f, photoImage1Pos.Y + (photoImage1Size.Height - barcodeWidth) / 2);
            }
            else
            {
                // Landscape photo: the barcode sits 1.5 mm below it and is centred on its width.
                barcode1Pos    = new SuperPoint(photoImage1Pos.X + (photoImage1Size.Width - barcodeWidth) / 2, photoImage1Pos.Y + photoImage1Size.Height + 1.5f);
            }
            barcode1PosPix = (barcode1Pos * Printer.Resolution.DPMilliXY).Point;
            // Portrait barcodes are turned 270 degrees so they run along the photo's side. The
            // pixel sizes follow photoImage1Size, so this test normally agrees with the branch
            // above.
            barcode1Angle  = photoImage1.Width < photoImage1.Height ? Barcode.RotationAngles.Clockwise270Degrees : Barcode.RotationAngles.NoRotation;
            if (photoImage2Size.Width < photoImage2Size.Height)
            {
                barcode2Pos    = new SuperPoint(photoImage2Pos.X + photoImage2Size.Width + 1.5f, photoImage2Pos.Y + (photoImage2Size.Height - barcodeWidth) / 2);
            }
            else
            {
                barcode2Pos    = new SuperPoint(photoImage2Pos.X + (photoImage2Size.Width - barcodeWidth) / 2, photoImage2Pos.Y + photoImage2Size.Height + 1.5f);
            }
            barcode2PosPix = (barcode2Pos * Printer.Resolution.DPMilliXY).Point;
            barcode2Angle  = photoImage2.Width < photoImage2.Height ? Barcode.RotationAngles.Clockwise270Degrees : Barcode.RotationAngles.NoRotation;

            watermarkText = "PROOF";
            // The watermark starts at the left edge of photo 2.
            watermarkPositionX = photoImage2Pos.X;
            if (photoImage2.Width < photoImage2.Height)
            {
                // The text starts 83% of the way down a portrait photo and rises at 56 degrees.
                watermarkOffsetFactorY = 1f - 0.17f;
                watermarkAngle = -56;
            }
            else
            {
                // On a landscape photo it starts 69% of the way down and rises at 32 degrees.
                watermarkOffsetFactorY = 0.69f;
                watermarkAngle = -32;
            }
            watermarkPos       = new SuperPoint(watermarkPositionX, photoImage2Pos.Y + watermarkOffsetFactorY * photoImage2Size.Height);
            transformMatrix.Reset();
            // Rotating about the start point turns the text around its own first character.
            transformMatrix.RotateAt(watermarkAngle, watermarkPos.PointF, MatrixOrder.Append);
            watermarkTransform = transformMatrix.Clone();

            // 10 mm from the left and 2 mm below the top of the envelope strip at the page bottom,
            // then shifted into printable-area coordinates.
            returnAddressPos = new SuperPoint(10, layout.PageSize.Height - layout.EnvelopeHeight + 2);
            returnAddressPos -= Printer.Margins.LeftTopCorner;
            transformMatrix.Reset();
            returnAddressTransform = transformMatrix.Clone();

            // Subtracting the barcode's own left and top margins makes the bars, not the quiet
            // zone, start at the layout's box corner.
            barcode3Pos = layout.Barcode3BoxPos - barcodeMargins.LeftTopCorner;
            barcode3Pos -= Printer.Margins.LeftTopCorner;
            barcode3PosPix = (barcode3Pos * Printer.Resolution.DPMilliXY).Point;
            barcode3Angle = Barcode.RotationAngles.NoRotation;

            jobNumberPos = layout.Barcode3BoxPos;
            // The job text starts 1 mm left of the box.
            jobNumberPos.X--;
            // It moves down past the bars and the bottom margin, which includes the barcode text
            // margin.
            jobNumberPos.Y += barcodeUnitBarSize.Height + barcodeMargins.Bottom;
            jobNumberPos -= Printer.Margins.LeftTopCorner;
            transformMatrix.Reset();
            jobNumberTransform = transformMatrix.Clone();

            qrCodePos = layout.QRCodeBoxPos - Printer.Margins.LeftTopCorner;
            qrCodeSize = layout.QRCodeBoxSize;
            transformMatrix.Reset();
            qrCodeTransform     = transformMatrix.Clone();
            // Must follow the qrCodeSize assignment, because generateQRCode sizes its modules from
            // qrCodeSize.Width.
            generateQRCode();

            // When this is off, the envelope fields keep whatever an earlier setup stored;
            // RenderPage's locator dots still read them.
            if (PicSureCommon.PrintEnvelopeBitmap)
            {
                // Puts the envelope strip at the page bottom, in printable coordinates, and lowers
                // it by 3 mm.
                envelopePos = new SuperPoint(0, layout.PageSize.Height - layout.EnvelopeHeight - Printer.Margins.Top);
                envelopePos.Y += 3;
                envelopeSize = new SuperSize(
                    layout.PageSize.Width  - Printer.Margins.LeftRight,
                    layout.EnvelopeHeight - Printer.Margins.Bottom);
                // Trims the strip by 2 mm in width and 6.2 mm in height.
                envelopeSize.Width -= 2;
                envelopeSize.Height -= 6.2f;
                transformMatrix.Reset();
                envelopeTransform = transformMatrix.Clone();
            }
        }

        /// <summary>
        /// Rotates images and barcodes 180 degrees
        /// </summary>
        /// <param name="printParameterArray"></param>
        static void setupBottomFirstThread(object printParameterArray)
        {
            printParameters = (object[])printParameterArray;
                   // Same positional unpacking as the top-first setup.
                   layoutId = (Printer.LayoutId) printParameters[0];                 // 1=square, 2=lordedor demo
                  jobNumber = (string)           printParameters[1];                 // 12-digit imageIds PicSureCommon.cs
                   siteName = (string)           printParameters[2];
                capsureGuid = (Guid)           printParameters[3];                 // 48-bit unique number or never-used GUID
            photoBarcodeNumber = (string)         printParameters[4];                 // 12-digit files imageCode, unique for photo
                 photoImage = (Image)           printParameters[5];

            // As in the top-first setup, any other layout id throws, and nothing after the switch
            // is computed.
            switch (layoutId)
            {
                case Printer.LayoutId.Square:
                    layout = new PicSureOrderFormLayout_Square();
                    break;
                case Printer.LayoutId.LordedorDemo:
                    layout = new PicSureOrderFormLayout_Lordedor();
                    break;
                default:
                    throw new ApplicationException("Invalid print layout setting!");
            }


            cropFactors1 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion1, layout.PhotoCropFactor1);
            cropFactors2 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion2, layout.PhotoCropFactor2);
            setupBarcodeDimensions();

            if (PicSureCommon.OrderFormImage != null && orderFormImage == null)
            {
                float orderFormWidthMM = 135f;
                scaleFactor = orderFormWidthMM / PicSureCommon.OrderFormImage.Width;
                orderFormSize = SuperSize.From(PicSureCommon.OrderFormImage.Size) * scaleFactor;
                // Places the form at the bottom-left of the printable area, the opposite corner
                // from the top-first setup.
                orderFormPos = new SuperPoint(0, layout.PageSize.Height - Printer.Margins.TopBottom - orderFormSize.Height);

                orderFormImage = new Bitmap(PicSureCommon.OrderFormImage, (orderFormSize * Printer.Resolution.DPMilliXY).Size);
                // Turns the bitmap's pixels, so it is drawn with an identity transform.
                orderFormImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                transformMatrix.Reset();
                orderFormTransform = transformMatrix.Clone();
            }

            // Create photoImage1 cropped from photoImage
            photoCropRect.Size = photoImage.Size * cropFactors1;
            // Same centred crop as the top-first setup.
            photoCropRect.Location = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
            photoImage1 = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            photoBoxSize = layout.PhotoBox1Size;
            // The photo box loses the bar height along the same side as in the top-first setup.
            if (photoImage.Width < photoImage.Height) photoBoxSize.Width -= barcodeUnitBarSize.Height;
            else photoBoxSize.Height -= barcodeUnitBarSize.Height;
            photoImage1Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, photoBoxSize);
            // fixup printer margins
            photoImage1Pos = SuperPoint.From(layout.PageSize - photoImage1Size - layout.PhotoBox1Pos - new SuperSize(1.5f, 1.5f) - Printer.Margins.LeftTopCorner);

            // Resamples to printer pixels and then turns the pixels 180 degrees, so no drawing
            // transform is needed.
            photoImage1 = new Bitmap(photoImage1, (photoImage1Size * Printer.Resolution.DPMilliXY).Size);
            photoImage1.RotateFlip(RotateFlipType.Rotate180FlipNone);

            // Create photoImage2 cropped from photoImage
            photoCropRect.Size = photoImage.Size * cropFactors2;
            photoCropRect.Location = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
            photoImage2 = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            photoBoxSize = layout.PhotoBox2Size;
            if (photoImage.Width < photoImage.Height) photoBoxSize.Width -= barcodeUnitBarSize.Height;
            else photoBoxSize.Height -= barcodeUnitBarSize.Height;
            photoImage2Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, photoBoxSize);
            // fixup printer margins
            photoImage2Pos = SuperPoint.From(layout.PageSize - photoImage2Size - layout.PhotoBox2Pos - new SuperSize(1.5f, 1.5f) - Printer.Margins.LeftTopCorner);

            photoImage2 = new Bitmap(photoImage2, (photoImage2Size * Printer.Resolution.DPMilliXY).Size);
            photoImage2.RotateFlip(RotateFlipType.Rotate180FlipNone);

            // for bottom first print paddle, they are upside down,.. width and height are horizontal and vertical but we want to print to to the right
            if (photoImage1Size.Width < photoImage1Size.Height)
            {
                // rotate 90 degrees clockwise
                barcode1Pos    = new SuperPoint(
                    photoImage1Pos.X - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom,
                    photoImage1Pos.Y + (photoImage1Size.Height - barcodeWidth) / 2);
                // Portrait photo: the barcode sits left of it. X is reduced by the bar height, the
                // 1.5 mm gap and both vertical margins, then moved back 0.5 mm, and the barcode is
                // turned 90 degrees.
                barcode1Pos.X += 0.5f;
                barcode1Angle = Barcode.RotationAngles.Clockwise90Degrees;
            }
            else
            {
                // rotate 180 degrees
                barcode1Pos    = new SuperPoint(
                    photoImage1Pos.X + (photoImage1Size.Width - barcodeWidth) / 2,
                    photoImage1Pos.Y - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom);
                // Landscape photo: the barcode sits above it by the same amounts, and is turned
                // 180 degrees.
                barcode1Pos.Y += 0.5f;
                barcode1Angle  = Barcode.RotationAngles.Clockwise180Degrees;
            }
            // Converts the mm position to printer pixels for PaintOnGraphics.
            barcode1PosPix = (barcode1Pos * Printer.Resolution.DPMilliXY).Point;
            if (photoImage2Size.Width < photoImage2Size.Height)
            {
                // rotate 90 degrees clockwise
                barcode2Pos    = new SuperPoint(
                    photoImage2Pos.X - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom,
                    photoImage2Pos.Y + (photoImage2Size.Height - barcodeWidth) / 2);
                barcode2Pos.X += 0.5f;
                barcode2Angle = Barcode.RotationAngles.Clockwise90Degrees;
            }
            else
            {
                // rotate 180 degrees
                barcode2Pos    = new SuperPoint(
                    photoImage2Pos.X + (photoImage2Size.Width - barcodeWidth) / 2,
                    photoImage2Pos.Y - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom);
                barcode2Pos.Y += 0.5f;
                barcode2Angle  = Barcode.RotationAngles.Clockwise180Degrees;
            }
            barcode2PosPix = (barcode2Pos * Printer.Resolution.DPMilliXY).Point;

            watermarkText      = "PROOF";
            // Starts at the right edge of photo 2, the mirror of the top-first start.
            watermarkPositionX = photoImage2Pos.X + photoImage2Size.Width;
            if (photoImage2.Width < photoImage2.Height)
            {
                // These values mirror the top-first ones through the photo centre: 0.17 = 1 - 0.83
                // and 124 = -56 + 180.
                watermarkOffsetFactorY = .17f;
                watermarkAngle         = 124;
            }
            else
            {
                // Likewise 0.31 = 1 - 0.69 and 148 = -32 + 180.
                watermarkOffsetFactorY = .31f;
                watermarkAngle         = 148;
            }
            watermarkPos        = new SuperPoint(watermarkPositionX, photoImage2Pos.Y + watermarkOffsetFactorY * photoImage2Size.Height);
            transformMatrix.Reset();
            transformMatrix.RotateAt(watermarkAngle, watermarkPos.PointF, MatrixOrder.Append);
            watermarkTransform  = transformMatrix.Clone();

            // Mirrors the return-address point to the top-right: 10 mm from the page's right edge,
            // then 1 mm back.
            returnAddressPos.X = layout.PageSize.Width - 10 - Printer.Margins.Left;
            returnAddressPos.X++;
            // 2 mm above the bottom of the envelope strip, which is now at the top.
            returnAddressPos.Y = layout.EnvelopeHeight - 2 - Printer.Margins.Top;
            transformMatrix.Reset();
            // Turns the block 180 degrees about its start point, so the text runs left and up from
            // it.
            transformMatrix.RotateAt(180, returnAddressPos.PointF, MatrixOrder.Append);
            returnAddressTransform = transformMatrix.Clone();

            // The bars' far corner in layout terms: box x plus full width less the right quiet
            // zone, and box y plus bar height and top margin.
            barcode3Pos.X = layout.Barcode3BoxPos.X + barcodeWidth - barcodeMargins.Right;
            barcode3Pos.Y = layout.Barcode3BoxPos.Y + barcodeUnitBarSize.Height + barcodeMargins.Top;
            // Mirroring that corner through the page gives the start point for the 180-degree
            // paint.
            barcode3Pos  = SuperPoint.From(layout.PageSize - barcode3Pos);
            barcode3Pos -= Printer.Margins.LeftTopCorner;
            barcode3PosPix = (barcode3Pos * Printer.Resolution.DPMilliXY).Point;
            barcode3Angle = Barcode.RotationAngles.Clockwise180Degrees;

            // The mirrored left edge of the box, then 1 mm further.
            jobNumberPos.X = layout.PageSize.Width - layout.Barcode3BoxPos.X;
            jobNumberPos.X--;
            // Converts the small font's points to mm and rises by a third of it. An 8 pt font is
            // 2.82 mm, so the text starts 0.94 mm above barcode3Pos.Y.
            jobNumberPos.Y = barcode3Pos.Y - (Printer.PrintFontSmall.Size / 72 * Constants.mmPerInch) / 3;
            transformMatrix.Reset();
            // Turns the job text 180 degrees about its start point.
            transformMatrix.RotateAt(180, jobNumberPos.PointF, MatrixOrder.Append);
            jobNumberTransform  = transformMatrix.Clone();

            transformMatrix.Reset();
            qrCodeSize = layout.QRCodeBoxSize;
            // Mirrors the layout's QR box, less the margins as the top-first setup places it, through the page.
            qrCodePos = layout.QRCodeBoxPos - Printer.Margins.LeftTopCorner;
            // Mirrors the printable-area box across the page: x' = W + R - L - x - w. With W 150,
            // both margins 5, x 100 and w 25, x' = 25.
            qrCodePos.X = layout.PageSize.Width + Printer.Margins.Right - Printer.Margins.Left - qrCodePos.X - qrCodeSize.Width;
            qrCodePos.Y = layout.PageSize.Height + Printer.Margins.Bottom - Printer.Margins.Top - qrCodePos.Y - qrCodeSize.Height;
            // Rotating about the QR centre keeps the square in place and turns it and its captions
            // upside down.
            transformMatrix.RotateAt(180, (qrCodePos + qrCodeSize / 2).PointF, MatrixOrder.Append);
            qrCodeTransform      = transformMatrix.Clone();
            // Must follow the qrCodeSize assignment, for the same reason as in the top-first
            // setup.
            generateQRCode();

            if (PicSureCommon.PrintEnvelopeBitmap)
            {
                // The envelope strip starts near the top-left, moved 2 mm right and 2.5 mm down.
                envelopePos = new SuperPoint(0, 0);
                envelopePos.X += 2;
                envelopePos.Y += 2.5f;
                envelopeSize = new SuperSize(
                    layout.PageSize.Width  - Printer.Margins.LeftRight,
                    layout.EnvelopeHeight - Printer.Margins.Top);
                // Trims the strip by 2 mm in width and 3 mm in height.
                envelopeSize.Width -= 2;
                envelopeSize.Height -= 3;
                transformMatrix.Reset();
                // Turned 180 degrees about the strip's centre, so it stays in the same rectangle.
                transformMatrix.RotateAt(180, (envelopePos + envelopeSize / 2).PointF, MatrixOrder.Append);
                envelopeTransform = transformMatrix.Clone();
            }
        }

        static void setupBarcodeDimensions()
        {
            // For example, a 0.3 mm bar at 11.81 pixels per mm is 3.54 pixels, which rounds up to
            // 4; the next line then gives 4 / 11.81 = 0.339 mm.
            barWidthPixels = (int)Math.Ceiling(layout.UnitBarSize.Width * Printer.Resolution.DPMilliY);
            barcodeUnitBarSize = new SuperSize(barWidthPixels / Printer.Resolution.DPMilliY, layout.UnitBarSize.Height);
            // Divides by 10 to turn millimetres into the centimetre strings the barcode takes.
            barcodeXDimensionCM = Convert.ToString(barcodeUnitBarSize.Width / 10);
            barcodeBarHeightCM = Convert.ToString(barcodeUnitBarSize.Height / 10);
            barcodeLeftMarginCM = Convert.ToString(layout.BarcodeQuietZone / 10);
            // No top margin is passed to the component; positions already include
            // barcodeMargins.Top.
            barcodeTopMarginCM = "0";
            // The component's text margin is in cm, so multiplying by 10 adds it to the bottom
            // margin in mm.
            barcodeMargins = new MarginsF(
                layout.BarcodeQuietZone,
                layout.BarcodeQuietZone,
                layout.BarcodeTopMargin,
                layout.BarcodeTopMargin + Convert.ToSingle(barcode.TextMarginCM) * 10);
            // For 12 digits: (13 / 2 = 6 in integer division, + 3) = 9 characters, times 11 = 99,
            // plus 2 = 101 unit bars. At 0.339 mm that is 34.2 mm, plus both quiet zones.
            barcodeWidth =
                  (((layout.BarcodeNumDigits + 1) / 2 + 3)      // characters
                * 11                                       // unit bars per character
                + 2)                                       // final stop bars
                * barcodeUnitBarSize.Width                  // times horizontal bar width
                + barcodeMargins.LeftRight;               // plus horizontal quiet zone
        }

        /// <summary>
        /// Draws the whole form on one Graphics, reading only fields the finished setup wrote.
        /// </summary>
        public static bool RenderPage(System.Drawing.Graphics page)
        {
            // Start follows the thread's construction in invokeSetup, but this loop covers any
            // moment before it runs, and Join then waits for the setup to end.
            while (printSetupThread.ThreadState == ThreadState.Unstarted)
            {
                Thread.Sleep(5);
            }
            printSetupThread.Join();

            // Millimetre units let the mm positions draw directly; barcodes are painted at the
            // pixel positions computed in setup.
            page.PageUnit = GraphicsUnit.Millimeter;
            page.CompositingMode = CompositingMode.SourceOver;

            // The size of the text that the photo barcodes print under their bars.
            SuperSize barcodeSize = new SuperSize(page.MeasureString(photoBarcodeNumber, Printer.PrintFontSmall));
            // Copies the centimetre sizes computed in setup onto the shared barcode; the data is
            // the photo barcode number for all three barcodes.
            barcode.XDimensionCM = barcodeXDimensionCM;
            barcode.BarHeightCM = barcodeBarHeightCM;
            barcode.LeftMarginCM = barcodeLeftMarginCM;
            barcode.TopMarginCM = barcodeTopMarginCM;
            barcode.DataToEncode = photoBarcodeNumber;
            // Renders the barcode for a 300 DPI target.
            barcode.Resolution = Barcode.Resolutions.Custom;
            barcode.ResolutionCustomDPI = "300";

            // The form is drawn only if setup built it.
            if (orderFormImage != null)
                page.DrawImage(orderFormImage,
                    new RectangleF(
                          orderFormPos.PointF
                        , orderFormSize.SizeF)); 

            // photoImage1 is photoImage cropped for ordering
            page.DrawImage(photoImage1,
                new RectangleF(
                      photoImage1Pos.PointF
                    , photoImage1Size.SizeF));

            // line around photo within java area
            page.DrawRectangle(Printer.PrintPen,
                photoImage1Pos.X - 1.25f
                , photoImage1Pos.Y - 1.25f
                , photoImage1Size.Width + 2.5f
                , photoImage1Size.Height + 2.5f);

            // debug locator (happens to be located at inside reference point)
            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, photoImage1Pos.X - 2, photoImage1Pos.Y - 2, 4, 4);

            // offset barcode rendering postion (lower left corner) for flip mode, from the setup's position
            Point barcode1At = barcode1PosPix;
            // In flip mode the paint position moves back by the height of the barcode text,
            // measured above.
            if (Printer.FlipMode)
            {
                if (photoImage1.Width < photoImage1.Height) // horizontal offset for 90 degree rotation
                {
                    // The text height converts from mm to printer dots and rounds by adding 0.5.
                    // For 3 mm at 300 DPI: 3 * 300 / 25.4 = 35.4, giving 35.
                    barcode1At.X -= (int) (barcodeSize.Height * Printer.Resolution.DPInchX / Constants.mmPerInch + 0.5f);
                }
                else // vertical offset for 180 degree rotation
                {
                    barcode1At.Y -= (int) (barcodeSize.Height * Printer.Resolution.DPInchY / Constants.mmPerInch + 0.5f);  // height is the width, before rotating
                }
            }
            // print barcode with text
            barcode.ShowText = true;
            // Text is shown only for the two photo barcodes; resetting the flag afterwards leaves
            // barcode 3 without text.
            barcode.RotationAngle = barcode1Angle;
            barcode.PaintOnGraphics(page, barcode1At.X, barcode1At.Y);
            barcode.ShowText = false;

            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, barcode1Pos.X - 2, barcode1Pos.Y - 2, 4, 4);


            // photoImage2 is photoImage cropped for printing
            page.DrawImage(photoImage2,
                new RectangleF(
                      photoImage2Pos.PointF
                    , photoImage2Size.SizeF));

            // line around photo within java area
            page.DrawRectangle(Printer.PrintPen,
                photoImage2Pos.X - 1.25f
                , photoImage2Pos.Y - 1.25f
                , photoImage2Size.Width + 2.5f
                , photoImage2Size.Height + 2.5f);

            // debug locator (happens to be located at inside reference point)
            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, photoImage2Pos.X - 2, photoImage2Pos.Y - 2, 4, 4);

            // offset barcode rendering postion (lower left corner) for flip mode, from the setup's position
            Point barcode2At = barcode2PosPix;
            // Same flip-mode offset for barcode 2.
            if (Printer.FlipMode)
            {
                if (photoImage2.Width < photoImage2.Height) // horizontal offset for 90 degree rotation
                {
                    barcode2At.X -= (int) (barcodeSize.Height * Printer.Resolution.DPInchX / Constants.mmPerInch + 0.5f);
                }
                else // vertical offset for 180 degree rotation
                {
                    barcode2At.Y -= (int) (barcodeSize.Height * Printer.Resolution.DPInchY / Constants.mmPerInch + 0.5f);  // height is the width, before rotating
                } 
            }
            // print barcode with text
            barcode.ShowText = true;
            // Barcode 2 is painted with its own angle but the same data as barcode 1.
            barcode.RotationAngle = barcode2Angle;
            barcode.PaintOnGraphics(page, barcode2At.X, barcode2At.Y);
            barcode.ShowText = false;

            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, barcode2Pos.X - 2, barcode2Pos.Y - 2, 4, 4);

            // print watermark text on photoImage2 photoImage2Pos:
            page.Transform = Printer.PageTransform(watermarkTransform);
            // The watermark transform turns the text about watermarkPos.
            page.DrawString(watermarkText, Printer.PrintFontHuge, Printer.PrintWatermarkBrush, watermarkPos.PointF);
            if (Printer.LocatorsEnabled)
            {
                page.FillEllipse(Printer.LocatorBrush, watermarkPos.X - 2, watermarkPos.Y - 2, 4, 4);
                // The outline box uses the unrotated text size under the current rotation.
                SuperSize watermarkSize = new SuperSize(page.MeasureString(watermarkText, Printer.PrintFontHuge));
                page.DrawRectangle(new Pen(Printer.LocatorBrush), watermarkPos.X, watermarkPos.Y, watermarkSize.Width, watermarkSize.Height);
            }

            // The envelope art is drawn only when enabled; PrintPageMarginLocators replaces the
            // page transform with identity when locators are on.
            if (PicSureCommon.PrintEnvelopeBitmap)
            {
                page.Transform = Printer.PageTransform(envelopeTransform);
                page.DrawImage(PicSureCommon.EnvelopeImage, new RectangleF(envelopePos.PointF, envelopeSize.SizeF));

                PrintPageMarginLocators(page);
            }

            // These dots mark the four envelope corners, using whatever envelope values are
            // stored.
            if (Printer.LocatorsEnabled)
            {
                page.FillEllipse(Printer.LocatorBrush, envelopePos.X - 2, envelopePos.Y - 2, 4, 4);
                page.FillEllipse(Printer.LocatorBrush, envelopePos.X - 2, envelopePos.Y + envelopeSize.Height - 2, 4, 4);
                page.FillEllipse(Printer.LocatorBrush, envelopePos.X + envelopeSize.Width - 2, envelopePos.Y - 2, 4, 4);
                page.FillEllipse(Printer.LocatorBrush, envelopePos.X + envelopeSize.Width - 2, envelopePos.Y + envelopeSize.Height - 2, 4, 4);
            }

            // Under the QR transform, the image and both captions share one rotation.
            page.Transform = Printer.PageTransform(qrCodeTransform);
            page.DrawImage(qrCodeImage, new RectangleF(qrCodePos.PointF, qrCodeSize.SizeF));
            // The caption sits 2.5 mm left of and 4 mm above the code.
            page.DrawString("Scan to order!", Printer.PrintFontLarge, Printer.PrintBrush, qrCodePos.X-2.5f, qrCodePos.Y-4);
            // Prints the QR content without its first eight characters, lower-cased, starting 8 mm
            // left of the code but never left of x = 0.
            page.DrawString(qrContentUrl.Substring(8).ToLower(), Printer.PrintFontSmall, Printer.PrintBrush, Math.Max(qrCodePos.X - 8, 0), qrCodePos.Y + qrCodeSize.Height - 1);
            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, qrCodePos.X - 2, qrCodePos.Y - 2, 4, 4);

            // The return-address block is drawn under its own transform, starting at
            // returnAddressPos.
            page.Transform = Printer.PageTransform(returnAddressTransform);
            page.DrawString("Name _______________________\n" +
                            "Address _____________________\n" +
                            "City ________________  State ___\n" +
                            "                                       Zip _______", Printer.PrintFontLarge, Printer.PrintBrush, returnAddressPos.PointF);
            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, returnAddressPos.X - 2, returnAddressPos.Y - 2, 4, 4);

            // print job and photo number and photo proof state
            page.Transform = Printer.PageScale;
            barcode.RotationAngle = barcode3Angle;
            barcode.PaintOnGraphics(page, barcode3PosPix.X, barcode3PosPix.Y);
            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, barcode3Pos.X - 2, barcode3Pos.Y - 2, 4, 4);

            // The three lines are the job number, site name and encoded barcode data.
            page.Transform = Printer.PageTransform(jobNumberTransform);
            page.DrawString(jobNumber + "\n" + siteName+ "\n" + barcode.DataToEncode, Printer.PrintFontSmall, Printer.PrintBrush, jobNumberPos.PointF);
            if (Printer.LocatorsEnabled) page.FillEllipse(Printer.LocatorBrush, jobNumberPos.X - 2, jobNumberPos.Y - 2, 4, 4);

            // Always returns false once the page is drawn.
            return false;
        }

        #endregion public interface

        #region internal workings

        /// <summary>
        /// Builds the QR content from the id derived from capsureGuid and the photo barcode number,
        /// then renders its bitmap.
        /// </summary>
        static void generateQRCode()
        {
            long capsureId = capsureGuid.GetCapSureId();
            // Keeps the last six digits, so 123456789012 gives 789012. Convert.ToInt64 throws if
            // the string is not a number.
            int photoBarcodeId = (int)(Convert.ToInt64(photoBarcodeNumber) % 1000000);

            // interleave the last 6 digits of the 12-digit barcode into the 12-digit capsureId
            StringBuilder qrBarcodeString = new StringBuilder(capsureId.ToString("d12"));
            // The six digits are zero-padded; the id string above is zero-padded to at least 12
            // digits.
            string photoBarCodeString = photoBarcodeId.ToString("d6");
            for (int i = 0; i < 6; i++)
            {
                // Inserts at 11, 9, 7, 5, 3, then 1. Id digits a..l and photo digits p0..p5 become
                // a p5 b c p4 d e p3 f g p2 h i p1 j k p0 l, 18 digits in all.
                qrBarcodeString.Insert((12 - 1) - i - i, photoBarCodeString[i]);
            }
            // An 18-digit value fits in a long, which holds up to about 9.22e18.
            long qrBarCode = Convert.ToInt64(qrBarcodeString.ToString());

            // convert the lower part of the number to 12 base-36 characters
            string qrNumber = "";
            // Twelve base-36 digits, most significant first. 36^12 is about 4.74e18, larger than
            // any 18-digit value, so no digits are lost.
            for (int i = 0; i < 12; i++)
            {
                long quotient  = qrBarCode / 36;
                long remainder = qrBarCode - quotient * 36;
                qrNumber = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[(int)remainder] + qrNumber;
                qrBarCode = quotient;
            }

            QRCoder.QRCodeGenerator qrGenerator = new QRCoder.QRCodeGenerator();
            int quietZone = 2;  // one module is meant to be about 0.066 inch wide, and quiet zone should be at least 0.25 inch wide (0.25/0.066 = 4)
            // With quietZone fixed at 2, error correction level M is used.
            QRCoder.QRCodeGenerator.ECCLevel errorCorrectionLevel
                = quietZone == 2
                ? QRCoder.QRCodeGenerator.ECCLevel.M
                : QRCoder.QRCodeGenerator.ECCLevel.H;

            qrContentUrl = "HTTPS://ORDERS.PHOTO-PROOFS.EXAMPLE/" + qrNumber;
            // The smallest version that holds the address and the order code
            QRCoder.QRCodeData qrCodeData = qrGenerator
                .CreateQrCode(qrContentUrl, errorCorrectionLevel, false, false, QRCoder.QRCodeGenerator.EciMode.Default);
            // Wraps the encoded module matrix for rendering as a bitmap.
            QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeData);

            // 21 + 2 * 4 + 4 = 33 modules across.
            long moduleCount = (21 + quietZone * 4 + 4);  // minimum version 1 size + quietZone border on each side + 4 quiet zone for autofocus esp for deprecated digitial cameras
            // For a 25 mm box at 11.81 pixels per mm: 295 / 33 = 8 pixels per module after
            // truncation. RenderPage scales the bitmap into qrCodeSize anyway.
            int pixelsPerModule = (int)(qrCodeSize.Width * Printer.Resolution.DPMilliXY.Width / moduleCount);
            qrCodeImage = qrCode.GetGraphic(pixelsPerModule);
        }


        /// <summary>
        /// Marks the four corners of the visible page area when locators are enabled.
        /// </summary>
        private static void PrintPageMarginLocators(Graphics pageGraphics)
        {
            if (Printer.LocatorsEnabled)
            {
                // Replaces the page transform with identity, so the dots sit at the page corners
                // whatever transform was set before.
                pageGraphics.Transform = new Matrix(); // reset

                // A larger red dot centred on the origin, then dots at the other three corners of
                // the clip bounds.
                pageGraphics.FillEllipse(new SolidBrush(Color.Red),    -8, -8, 16, 16);
                pageGraphics.FillEllipse(new SolidBrush(Color.Green), pageGraphics.VisibleClipBounds.Width - 5,  -5,                                     10, 10);
                pageGraphics.FillEllipse(new SolidBrush(Color.Coral), -5, pageGraphics.VisibleClipBounds.Height - 5,                                     10, 10);
                pageGraphics.FillEllipse(new SolidBrush(Color.Violet), pageGraphics.VisibleClipBounds.Width - 5, pageGraphics.VisibleClipBounds.Height - 5, 10, 10);
            }
        }
        #endregion internal working
    }
}
