using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZenriLor
{
    /// <summary>
    /// Prints the photo ID stickers of a job's subjects through PhotoIdStickers.
    /// </summary>
    class PrintIdStickersTask : BackgroundTask
    {
        internal PrintIdStickersTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
            : base(progressHandler, completionHandler)
        { }

        internal override string TaskName { get { return "PrintIdStickers"; } }

        /// <summary>
        /// Parameters: job number, stickers for each subject, group names (null for all subjects).
        /// </summary>
        internal async override Task<object> TaskWorkerAsync(params object[] parameters)
        {
            Job job = PicSureDatabase.GetJob((string)parameters[0]);
            Client client = PicSureDatabase.GetClientByKey(job.ClientKey);
            List<Subject> subjects = ZenriLorForm.sortSubjects(PicSureDatabase.GetSubjects(job), new[] { "Group", "Student" }).ToList();
            string diskImageFolderPath = Utility.GetDeliveryFolderPath(job, client, Global.LowResPhotoFolderName);
            Printer.Print(Printer.FormId.IdStickers, 1, client.Name, subjects.Count, subjects, diskImageFolderPath, (int)parameters[1], parameters[2]);
            ReportCompletion(null);
            return null;
        }
    }
}
