using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZenriLor
{
    /// <summary>
    /// The worksheet of an order batch for the Order Queue staff: the job, client and batch, then one line for each order
    /// of the batch with its photo, subject and packages.
    /// </summary>
    internal static class OrderWorksheet
    {
        private const int linesPerPage = 40;
        private static string heading;
        private static List<string> lines;
        private static int lineNum;
        private static int pageNumber;

        /// <summary>
        /// Parameters by position: job, client, order batch, number of photo orders, the batch's orders.
        /// </summary>
        internal static void Setup(params object[] printParameters)
        {
            Job job = (Job)printParameters[0];
            Client client = (Client)printParameters[1];
            OrderBatch orderBatch = (OrderBatch)printParameters[2];
            int numPhotoOrders = (int)printParameters[3];
            heading = string.Format("Order Batch Worksheet    Job {0}  {1}    Batch {2}    {3} photo orders",
                job.JobNumber, client.Name, orderBatch.BatchNumber, numPhotoOrders);
            lines = new List<string>();
            foreach (Order order in (IEnumerable<Order>)printParameters[4])
            {
                Photo photo = PicSureDatabase.GetPhoto(order.PhotoKey);
                Subject subject = photo == null ? null : PicSureDatabase.GetSubject(job.JobNumber, photo.SubjectId);
                lines.Add(string.Format("{0,-8} {1:D12}  {2,-10} {3,-30} {4}", order.OrderKey, order.PhotoKey,
                    photo?.SubjectId, subject == null ? "" : subject.LastName + ", " + subject.FirstName, order.Packages));
            }
            lineNum = 0;
            pageNumber = 0;
        }

        /// <summary>
        /// Renders the next page; true while more pages remain.
        /// </summary>
        internal static bool RenderPages(Graphics page)
        {
            page.PageUnit = GraphicsUnit.Millimeter;
            // Font sizes of 11 and 9 points, in millimetres.
            using (Font headingFont = new Font("Microsoft Sans Serif", 11 * Constants.mmPerInch / 72, FontStyle.Bold, GraphicsUnit.World))
            using (Font lineFont = new Font(FontFamily.GenericMonospace, 9 * Constants.mmPerInch / 72, GraphicsUnit.World))
            {
                pageNumber++;
                page.DrawString(heading + "    Page " + pageNumber, headingFont, Brushes.Black, 12, 12);
                page.DrawString("Order    Photo         Subject    Name                           Packages", lineFont, Brushes.Black, 12, 22);
                float y = 28;
                foreach (string line in lines.Skip(lineNum).Take(linesPerPage))
                {
                    page.DrawString(line, lineFont, Brushes.Black, 12, y);
                    y += 5;
                }
            }
            lineNum += linesPerPage;
            return lineNum < lines.Count;
        }
    }
}
