using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZenriLor
{
    /// <summary>
    /// Prints again the order forms of a job's photos, chosen as ReprintOrderFormsDialog asks.
    /// </summary>
    class ReprintOrderFormsTask : BackgroundTask
    {
        internal ReprintOrderFormsTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
            : base(progressHandler, completionHandler)
        { }

        internal override string TaskName { get { return "ReprintOrderForms"; } }

        /// <summary>
        /// Parameters in the order ReprintOrderFormsDialog gives them: job number, subject select option, include
        /// unindexed photos, print option, reference photo id, sort fields, group selection.
        /// </summary>
        internal async override Task<object> TaskWorkerAsync(params object[] parameters)
        {
            BackgroundUIRequest uiRequest = new BackgroundUIRequest("Reprint Order Forms");
            Job job = PicSureDatabase.GetJob((string)parameters[0]);
            List<PhotoSubject> forms = SelectOrderForms(job, (string)parameters[1], (bool)parameters[2], (string)parameters[3], (int)parameters[4],
                (string[])parameters[5], (string[])parameters[6]);
            if (forms.Count == 0)
            {
                uiRequest.Request = UIRequest.Alert;
                uiRequest.Input = string.Format("No order forms to print for job {0}.", job.JobNumber);
                ReportProgress(uiRequest);
                return null;
            }
            Client client = PicSureDatabase.GetClientByKey(job.ClientKey);
            Printer.Print(Printer.FormId.OrderForms, 1, job, client, forms);
            uiRequest.Request = UIRequest.Message;
            uiRequest.Input = string.Format("{0} order form{1} of job {2} printed.", forms.Count, Utility.IfPlural(forms.Count, "s"), job.JobNumber);
            ReportProgress(uiRequest);
            return null;
        }

        /// <summary>
        /// The job's photos whose order forms print, each with its subject (a photo matched to no subject has an empty
        /// one): those of the chosen groups' subjects, or of all subjects, then those matched to no subject when they are
        /// included; in the sort order, the unmatched last by photo id. From a photo id, the forms before it are left out.
        /// </summary>
        internal static List<PhotoSubject> SelectOrderForms(Job job, string subjectSelectOption, bool includeUnindexedPhotos, string printOption,
            int referencePhotoId, string[] sortFields, string[] groupSelection)
        {
            Dictionary<int, Subject> subjects = PicSureDatabase.GetSubjects(job).ToDictionary(subject => subject.SubjectKey);
            List<PhotoSubject> indexed = new List<PhotoSubject>(), unindexed = new List<PhotoSubject>();
            foreach (Photo photo in PicSureDatabase.GetPhotos(job))
            {
                Subject subject;
                if (subjects.TryGetValue(photo.SubjectKey, out subject))
                {
                    // A subject's older photo, left by a reshoot, has no form of its own.
                    if (subject.PhotoKey == photo.PhotoKey && (subjectSelectOption != "groups" || groupSelection.Contains(subject.GroupName)))
                        indexed.Add(new PhotoSubject { Photo = photo, Subject = subject });
                }
                else if (includeUnindexedPhotos)
                    unindexed.Add(new PhotoSubject { Photo = photo });
            }
            Dictionary<Subject, PhotoSubject> bySubject = indexed.ToDictionary(form => form.Subject);
            List<PhotoSubject> forms = ZenriLorForm.sortSubjects(bySubject.Keys, sortFields).Select(subject => bySubject[subject])
                .Concat(unindexed.OrderBy(form => form.Photo.PhotoKey)).ToList();
            if (printOption == "fromPhotoId")
                forms = forms.SkipWhile(form => form.Photo.PhotoKey != referencePhotoId).ToList();
            return forms;
        }
    }
}
