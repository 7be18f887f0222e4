/*
 * Builds a job's delivery image from the job's session zip files in the depository. Photos the
 * database marks deliverable are extracted into Indexed Photos or Unindexed Photos folders, beside
 * a CSV index of the job's subjects. Deliverable photos are keyed by PhotoKey, and a frame number
 * parsed from each zip entry name is looked up in that map, so only listed photos are extracted
 * and then renamed by subject id. If the count found differs from the count expected, the user is
 * asked whether to continue. For any resolution but 900x1100 the JPEGs are then resized and
 * rotated in place, and a summary message ends the task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ComponentAce.Compression.Archiver;

namespace ZenriLor
{
	/// <summary>
	/// Used to create delivery data images in the background.
	/// </summary>
	internal class CreateDeliveryImageTask : BackgroundTask
	{
		string taskName = "CreateDeliveryImage";

		internal CreateDeliveryImageTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
			: base(progressHandler, completionHandler)
		{
		}

		/// <summary>
		/// Read-only property to give a unique name for each background task.
		/// </summary>
		internal override string TaskName { get { return taskName; } }

		/// <summary>
		/// Creates a delivery image for a job.
		/// </summary>
		/// <param name="parameters">Job whose delivery image is to be created.</param>
		/// <returns>Null (ignored).</returns>
		internal override async Task<object> TaskWorkerAsync(params object[] parameters)
		{
			int numberSessionFiles = 0;
			int numPhotos = 0;
			int numPhotosExtracted = 0;
			Job job = (Job)parameters[0];
			DeliveryImageRes photoImageRes = (DeliveryImageRes)parameters[1];

			BackgroundUIRequest uiRequest = new BackgroundUIRequest("Create Delivery Image");
			Client client = new Client(job.ClientKey);
			if (!client.Get())
			{
				uiRequest.Request = UIRequest.Error;
				uiRequest.Input =
					String.Format("Client for job {0} not found in database.",
						job.JobNumber);
				ReportProgress(uiRequest);
				return null;
			}
			DirectoryInfo depositoryFolder = new DirectoryInfo(Global.DepositoryFolderPath);
			if (!depositoryFolder.Exists)
			{
				uiRequest.Request = UIRequest.Error;
				uiRequest.Input =
					String.Format("Cannot locate session files for job {0}.\nDepository folder {1} does not exist.",
						job.JobNumber, Global.DepositoryFolderPath);
				ReportProgress(uiRequest);
				return null;
			}

			// Keyed by PhotoKey so that frame numbers parsed from zip entry names can be matched;
			// Add throws on a repeated key, which this method does not catch.
			Dictionary<int, PhotoSubject> photoDeliveryList = new Dictionary<int, PhotoSubject>();
			// Photos unique by group plus possibly subject-photo
			IEnumerable<PhotoSubject> photoSubjects = PicSureDatabase.GetPhotosDeliverable(job);
			foreach (PhotoSubject thisPhotoSubject in photoSubjects)
			{
				photoDeliveryList.Add(thisPhotoSubject.Photo.PhotoKey, thisPhotoSubject);
				numPhotos++;
			}
			// With nothing to deliver, the task ends with an alert before any folder or file is
			// created.
			if (numPhotos == 0)
			{
				uiRequest.Request = UIRequest.Alert;
				uiRequest.Input =
					String.Format("No deliverable photos found for job {0}.",
						job.JobNumber);
				ReportProgress(uiRequest);
				return null;
			}

			// Create folder if needed and add info file
			DirectoryInfo deliveryFolder = Utility.GetDeliveryFolder(job, client,
				String.Format("Source Image Files {0}Res", photoImageRes.ToString()), true, true);
			// The index is written before any extraction, as <delivery
			// folder>\<JobNumber>.PhotoIndex.csv, with one row per subject under the five-column
			// header.
			InfoFile.WriteInfoFile("Id Number,Last Name,First Name,Grade,Teacher", infoFileRecordsFromDatabase(job),
				String.Format(@"{0}\{1}.PhotoIndex.csv",
							  deliveryFolder.FullName,
							  job.JobNumber));

			DirectoryInfo deliveryFolderIndexed = new DirectoryInfo(
				String.Format("{0}/Indexed Photos", deliveryFolder.FullName)
				);
			// Create has no effect if the folder already exists, so files already in it remain.
			deliveryFolderIndexed.Create();
			DirectoryInfo deliveryFolderUnindexed = new DirectoryInfo(
				String.Format("{0}/Unindexed Photos", deliveryFolder.FullName)
				);
			deliveryFolderUnindexed.Create();

			uiRequest.Request = UIRequest.DescribeProgressBar;
			uiRequest.Input =
				String.Format("Copying {0} photos from depository to disk image...",
				numPhotos);
			ReportProgress(uiRequest);

			uiRequest.Request = UIRequest.OpenProgressBar;
			uiRequest.Input = numPhotos;
			ReportProgress(uiRequest);

			//Extract files from job's depository session files

			string sessionFileGenericName = job.JobNumber + ".*.zip";

			// A single ArchiveItem is reused: FindFirst and FindNext overwrite it through ref with
			// each matching entry.
			ArchiveItem photoFile = new ArchiveItem();
			foreach (FileInfo sessionFile in
				depositoryFolder.GetFiles(sessionFileGenericName))
			{
				// The shared Global.ZipServer is pointed at each archive in turn. FileName must be
				// set before OpenArchive, and each archive is closed before the next is opened.
				Global.ZipServer.FileName = sessionFile.FullName;
				try
				{
					Global.ZipServer.OpenArchive(FileMode.Open);
				}
				catch (Exception exception)
				{
					// An archive that cannot be opened ends the whole task with an alert, and
					// files already extracted stay where they are.
					uiRequest.Request = UIRequest.Alert;
					uiRequest.Input =
						"Session file error: \n  " + exception.Message;
					ReportProgress(uiRequest);
					return null;
				}
				numberSessionFiles++;

				// Only .jpg entries are examined.
				bool photoFound = Global.ZipServer.FindFirst("*.jpg", ref photoFile);
				while (photoFound)
				{
					// Extract photo number
					string photoId = (photoFile.FileName.StartsWith("pic") ?
						photoFile.FileName.Substring(3, 12) :
						photoFile.FileName.Substring(0, 12));
					// The frame number comes from 12 characters, skipping a leading "pic";
					// "pic000000001234.jpg" gives "000000001234", which is 1234. Names shorter
					// than that, non-digits, or values above int.MaxValue throw, and nothing here
					// catches them.
					int frameNumber = Convert.ToInt32(photoId);
					PhotoSubject photoSubject;
					if (photoDeliveryList.TryGetValue(frameNumber, out photoSubject)) // Photo is needed. Do more processing and extraction.
					{
						// Photo number needed
						string photoFileName;
						// Subject.SubjectId decides the folder. If it is null, the photo goes to
						// Unindexed Photos, named from the photo's own SubjectId or, if that is
						// also null, "NoId#." plus the entry name. Otherwise the photo goes to
						// Indexed Photos as <subject id>.jpg.
						if (photoSubject.Subject.SubjectId == null)
						{
							Global.ZipServer.BaseDir = deliveryFolderUnindexed.FullName;
							if (photoSubject.Photo.SubjectId == null)
								photoFileName =
									String.Format("NoId#.{0}", photoFile.FileName);
							else
							{
								string subjectId = Utility.ReplaceInvalidFileSystemCharacters(photoSubject.Photo.SubjectId);
								photoFileName =
									subjectId + Path.GetExtension(photoFile.FileName);

							}
								
						}
						else
						{
							Global.ZipServer.BaseDir = deliveryFolderIndexed.FullName;
							string subjectId = Utility.ReplaceInvalidFileSystemCharacters(photoSubject.Subject.SubjectId);
							photoFileName =
							   String.Format("{0}.jpg", subjectId);
						}
						// The entry is extracted under its archive name into BaseDir and then
						// moved to the chosen name.
						Global.ZipServer.ExtractFiles(photoFile.FileName);
						string oldFilePath =
							String.Format(@"{0}\{1}", Global.ZipServer.BaseDir, photoFile.FileName);
						// With TrimLeadingZeroes set, "0042.jpg" becomes "42.jpg".
						string newFileName =
							Global.DiskImage_TrimLeadingZeroes ? photoFileName.TrimStart('0') : photoFileName;
						string newFilePath =
							String.Format(@"{0}\{1}", Global.ZipServer.BaseDir, newFileName);
						Utility.MoveFileNonuniqueName(oldFilePath, newFilePath);

						numPhotosExtracted++;
						uiRequest.Request = UIRequest.UpdateProgressBar;
						// Math.Min caps the bar at numPhotos, because a frame present in more than
						// one session file is extracted and counted again.
						uiRequest.Input = Math.Min(numPhotos, numPhotosExtracted);
						ReportProgress(uiRequest);
					}
					photoFound = Global.ZipServer.FindNext(ref photoFile);
				}
				Global.ZipServer.CloseArchive();
			}
			if (numPhotosExtracted != numPhotos)
			{
				uiRequest.Request = UIRequest.Query;
				string messageText = String.Format(
					"ALERT! {0} of {1} photo{2} not found in session files." +
					"\nProbable database integrity problem.\n\nContinue building CD image?",
					numPhotos - numPhotosExtracted,
					numPhotos,
					Utility.IfPlural(numPhotos, "s"));
				uiRequest.Input = messageText;
				ReportProgress(uiRequest);
				// The user's answer is read from Output right after the report; anything but OK
				// ends the task before resizing.
				if ((DialogResult)uiRequest.Output != DialogResult.OK)
					return null;
			}
			uiRequest.Request = UIRequest.CloseProgressBar;
			ReportProgress(uiRequest);

			// Rotate photos and reduce to needed size if not full 900x1100.
			if (photoImageRes != DeliveryImageRes.Pixels_900x1100)
			{
				uiRequest.Request = UIRequest.DescribeProgressBar;
				uiRequest.Input =
					String.Format("Rotating and resizing {0} photos...",
						numPhotos);
				ReportProgress(uiRequest);

				uiRequest.Request = UIRequest.OpenProgressBar;
				uiRequest.Input = numPhotos;
				ReportProgress(uiRequest);

				int numPhotosShrunk = 0;
				foreach (FileInfo fileInfo in deliveryFolderIndexed.GetFiles("*.jpg"))
				{
					// The enum's numeric value is passed as the pixel size for rescaling; only
					// *.jpg files in the two folders are processed, and both folders share one
					// counter capped at numPhotos.
					rescaleDeliveredPhoto(fileInfo, (int)photoImageRes);

					uiRequest.Request = UIRequest.UpdateProgressBar;
					uiRequest.Input = Math.Min(numPhotos, ++numPhotosShrunk);
					ReportProgress(uiRequest);
				}

				foreach (FileInfo fileInfo in deliveryFolderUnindexed.GetFiles("*.jpg"))
				{
					rescaleDeliveredPhoto(fileInfo, (int)photoImageRes);

					uiRequest.Request = UIRequest.UpdateProgressBar;
					uiRequest.Input = Math.Min(numPhotos, ++numPhotosShrunk);
					ReportProgress(uiRequest);
				}
				uiRequest.Request = UIRequest.CloseProgressBar;
				ReportProgress(uiRequest);
			}

			// The summary adds a note when the extracted count differs from the deliverable count.
			uiRequest.Request = UIRequest.Message;
			string message = String.Format(
				"{0}-resolution delivery image created for job {1}\nwith {2} photo{3} from {4} session file{5}.",
				photoImageRes.ToString(),
				job.JobNumber,
				numPhotos,
				Utility.IfPlural(numPhotos, "s"),
				numberSessionFiles,
				Utility.IfPlural(numberSessionFiles, "s"));
			if (numPhotosExtracted != numPhotos)
				message += "\n\nNot all photos found in session file(s).";
			uiRequest.Input = message;
			ReportProgress(uiRequest);

			return null;
		}

		/// <summary>
		/// Resizes one delivered JPEG in place, copies its metadata, rotates it, and overwrites the
		/// original file.
		/// </summary>
		private void rescaleDeliveredPhoto(FileInfo fileInfo, int photoImageHeight)
		{
			string filepath = fileInfo.FullName;
			Bitmap fullSize = new Bitmap(filepath);

			// Aspect ratio is kept, with the passed value used as the new width and the computed
			// value as the new height; a 900x1100 source with 450 gives 450 * 1100 / 900 = 550, so
			// the result is 450x550, with integer division truncating.
			int photoImageWidth = (photoImageHeight * fullSize.Height) / fullSize.Width;
			// Clone bitmap...but changing size
			Bitmap shrunk = new Bitmap(fullSize, photoImageHeight, photoImageWidth);
			// Have to do something here or the shrunken copies will lack IPTC props used later.
			for (int i = 0; i < fullSize.PropertyItems.Length; i++)
			{
				shrunk.SetPropertyItem(fullSize.PropertyItems[i]);
			}

			//Re-orient photo to make the person's eyes parallel to the horizon
			//if it's rotated from it's proper position
			Utility.RotatePhotoImage(shrunk);

			// A Bitmap loaded from a path keeps the file locked until disposed, so it must be
			// released before the file can be deleted and written again.
			fullSize.Dispose();
			fileInfo.Delete();

			// Ready to save as same jpeg file whose memory was released
			shrunk.Save(filepath, ImageFormat.Jpeg);
			shrunk.Dispose();
		}

		/// <summary>
		/// Yields one CSV row per subject by walking the database with GetSubject First and then
		/// Next until it returns null. The rows are produced lazily, while WriteInfoFile enumerates
		/// them.
		/// </summary>
		private IEnumerable<string> infoFileRecordsFromDatabase(Job job)
		{
			// Query subjects once to get info for photo index file
			Subject subject = PicSureDatabase.GetSubject(job, GetMode.First);
			while (subject != null)
			{
				// A field containing a comma is wrapped in double quotes, so Smith, Jr is written
				// as "Smith, Jr" and stays one column.
				string subjectLastName = subject.LastName.Contains(',') ?
					String.Format("\"{0}\"", subject.LastName) :
					subject.LastName;
				string subjectFirstName = subject.FirstName.Contains(',') ?
					String.Format("\"{0}\"", subject.FirstName) :
					subject.FirstName;
				string subjectGroupName = subject.GroupName.Contains(',') ?
					String.Format("\"{0}\"", subject.GroupName) :
					subject.GroupName;

				// The field order matches the header: Id Number, Last Name, First Name, Grade, and
				// then GroupName under Teacher.
				yield return String.Format("{0},{1},{2},{3},{4}",
					subject.SubjectId,
					subjectLastName,
					subjectFirstName,
					subject.Grade,
					subjectGroupName
				);

				// Loop
				subject = PicSureDatabase.GetSubject(job, GetMode.Next);
			}
		}
	}
}
