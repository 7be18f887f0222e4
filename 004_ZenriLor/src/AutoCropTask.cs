/*
 * Crops each photo in a batch around its first detected face and writes three crops per photo into
 * InternetCrop, YearbookCrop and IDCrop subfolders. Photos whose crops fail are copied into the
 * reject folder. When a job number is given, the job's Unindexed Photos delivery folder is scanned
 * as well, with its crops written beside those photos, and each indexed photo's database record
 * also gets its three crop rectangles. Progress goes through one reused BackgroundUIRequest: open,
 * describe, update per cropped photo, close. Any failure outside the crop-and-save step reports an
 * error and ends the task without a completion report.
 */
using Microsoft.Azure.CognitiveServices.Vision.Face;
using Microsoft.Azure.CognitiveServices.Vision.Face.Models;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace ZenriLor
{
	/// <summary>
	/// Used to autocrop a batch of photos 
	/// in the background.
	/// </summary>
	internal class AutoCropTask : BackgroundTask
	{
		readonly string taskName = "LoadSessionFiles";

		/// <summary>
		/// Flags for SetThreadExecutionState, combined with bitwise OR; ES_CONTINUOUS keeps the
		/// requested state in force on the calling thread until another ES_CONTINUOUS call replaces
		/// it.
		/// </summary>
		[Flags]
		public enum EXECUTION_STATE : uint
		{
			ES_AWAYMODE_REQUIRED = 0x00000040,
			ES_CONTINUOUS = 0x80000000,
			ES_DISPLAY_REQUIRED = 0x00000002,
			ES_SYSTEM_REQUIRED = 0x00000001
		}

		/// <summary>
		/// Shared by every report this task makes; each step overwrites Request and Input before
		/// calling ReportProgress, so the object only ever holds the latest request.
		/// </summary>
		BackgroundUIRequest uiRequest = new BackgroundUIRequest("AutoCrop");
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

		internal AutoCropTask(SendOrPostCallback progressHandler, SendOrPostCallback completionHandler)
			: base(progressHandler, completionHandler)
		{
		}

		/// <summary>
		/// Read-only property to give a unique name for each background task.
		/// </summary>
		internal override string TaskName { get { return taskName; } }

		/// <summary>
		/// Expects five parameters in this order: crop folder, reject folder, job number, the files
		/// to crop and the output extension such as ".png". An empty job string means no job, and
		/// each cast throws if an element has another type.
		/// </summary>
		internal override async Task<object> TaskWorkerAsync(params object[] parameters)
		{

			string CropDirectory = (string)parameters[0];
			string RejectDirectory = (string)parameters[1];
			string job = (string)parameters[2];
			string[] files = (string[])parameters[3];
			string filetype = (string)parameters[4];

			// These stay empty when there is no job, so the unindexed loop runs zero times and
			// adds nothing to the progress total.
			string[] unindexedFiles = new string[0];
			string UnindexedCropDirectory = "";

			// Extensions used only for scanning the unindexed folder; the indexed files arrive
			// already chosen by the caller.
			string[] filters = new string[]  { "jpg", "jpeg", "png", "gif", "tiff", "bmp", "svg" };

			// If a job has been passed then also retrieve
			// the unindexed photos for that job for autocrop
			if (job != "")
			{
				Job j = PicSureDatabase.GetJob(job);
				Client client = new Client(j.ClientKey);
				// A missing client stops the task before any progress bar is opened.
				if (!client.Get())
				{
					uiRequest.Request = UIRequest.Error;
					uiRequest.Input =
						string.Format("Client for job {0} not found in database.",
							j.JobNumber);
					ReportProgress(uiRequest);
					return null;
				}

				// The unindexed photos are found under the job's delivery folder, and their crops
				// are written into subfolders of this same directory rather than CropDirectory.
				UnindexedCropDirectory = Utility.GetDeliveryFolderPath(j, client,
						Path.Combine(Global.LowResPhotoFolderName,
							"Unindexed Photos"));

				unindexedFiles = FaceUtilities.GetFilesFrom(UnindexedCropDirectory, filters, false);
			}

			uiRequest.Request = UIRequest.OpenProgressBar;
			int progressCount = 0;
			// The total counts every photo, but progressCount only advances for photos where a
			// face was found, so the bar can stop short of this total.
			int totalProgressSteps = files.Length + unindexedFiles.Length;
			uiRequest.Input = totalProgressSteps;
			ReportProgress(uiRequest);

			uiRequest.Request = UIRequest.DescribeProgressBar;
			uiRequest.Input = "Autocropping Photo Batch...";
			ReportProgress(uiRequest);

			// With a job, the reject folder is not created here, so File.Copy into it needs the
			// folder to exist already.
			if (job == "")
				Directory.CreateDirectory(RejectDirectory);

			for (int i = 0; i < files.Length; i++)
			{
				// Repeated per photo so the machine stays awake through a long batch.
				PreventSleep();

				string imagePath = files[i];

				try
				{
					Image preCropPhoto;
					using (FileStream fs = new
						FileStream(imagePath,
						FileMode.Open, FileAccess.Read))
					{
						// The image reads its stream for its lifetime: a copy in memory stays open
						var photoData = new MemoryStream();
						fs.CopyTo(photoData);
						preCropPhoto = Image.FromStream(photoData);
						fs.Close();
					}

					// Detection works from the file path, not the loaded image; a null result
					// skips the photo with no progress update and no reject copy made by this
					// method.
					var faceList = await FaceUtilities.returnFace(imagePath, FaceUtilities.faceClient, @RejectDirectory);

					if (faceList == null)
						continue;

					// An empty face list also skips the photo, and when several faces are found
					// only the first is used.
					if (faceList.Count > 0)
					{
						DetectedFace face = faceList[0];
						// The three crops come from the same face and differ only in the factor
						// passed: 0.4, 0.45 and 0.5.
						Rectangle internetCrop = FaceUtilities.constructCropRect(preCropPhoto, face, 0.4);
						Rectangle portraitCrop = FaceUtilities.constructCropRect(preCropPhoto, face, 0.45);
						Rectangle yearbookCrop = FaceUtilities.constructCropRect(preCropPhoto, face, 0.5);

						//For indexed photos only
						//Update photo record to store the detected face crops
						if (!job.Equals(""))
						{
							DirectoryInfo dInfo = new DirectoryInfo(files[i]);

							Job getJob = PicSureDatabase.GetJob(job);

							// This file-name value is replaced two lines down by the id read from
							// the "Subject id#: " entry of the XP_Comment EXIF tag, so only the
							// tag decides which record is updated.
							string subjectId = Path.GetFileNameWithoutExtension(dInfo.Name);

							var jpegFile = new JpegFile(dInfo.FullName);
							var imageTagValue = jpegFile.GetTag(ExifTagId.XP_Comment);
							subjectId = LoadSessionFilesTask.getTaggedStringValue("Subject id#: ", imageTagValue);

							Photo photo = PicSureDatabase.GetPhoto(getJob, subjectId);

							// With no matching record the database is left untouched, but the crop
							// files are still written below.
							if (photo != null)
							{
								// Each rectangle is stored as "X, Y, Width, Height"; a crop at
								// (120, 80) sized 400 by 500 becomes "120, 80, 400, 500".
								photo.InternetCropDim = string.Format("{0}, {1}, {2}, {3}",
								   internetCrop.X.ToString(), internetCrop.Y.ToString(), internetCrop.Width.ToString(), internetCrop.Height.ToString());
								photo.PortraitCropDim = string.Format("{0}, {1}, {2}, {3}",
									portraitCrop.X.ToString(), portraitCrop.Y.ToString(), portraitCrop.Width.ToString(), portraitCrop.Height.ToString());
								photo.YearBookCropDim = string.Format("{0}, {1}, {2}, {3}",
									yearbookCrop.X.ToString(), yearbookCrop.Y.ToString(), yearbookCrop.Width.ToString(), yearbookCrop.Height.ToString());

								PicSureDatabase.Photos.Update(photo);
							}
						}

						// A failure while cropping or saving only rejects this photo: the original
						// is copied to the reject folder, overwriting any file of that name, and
						// the batch continues.
						try
						{
							Image cropImageInternet = FaceUtilities.cropImage(preCropPhoto, internetCrop);
							Image cropImagePortrait = FaceUtilities.cropImage(preCropPhoto, portraitCrop);
							Image cropImageYearbook = FaceUtilities.cropImage(preCropPhoto, yearbookCrop);

							// If any of the three crops is null, the original goes to the reject
							// folder and no crop is saved.
							if (cropImageInternet == null
							|| cropImagePortrait == null
							|| cropImageYearbook == null)
							{
								DirectoryInfo d = new DirectoryInfo(imagePath);
								File.Copy(d.FullName, Path.Combine(RejectDirectory, d.Name), true);
							}
							else
							{
								string imageName = Path.GetFileName(files[i]);
								// The 0.45 crop is saved under YearbookCrop and the 0.5 crop under
								// IDCrop.
								string internetCropPath = Path.Combine(CropDirectory, "InternetCrop");
								string portraitCropPath = Path.Combine(CropDirectory, "YearbookCrop");
								string yearbookCropPath = Path.Combine(CropDirectory, "IDCrop");

								// CreateDirectory has no effect when the folder already exists, so
								// calling it for every photo changes nothing after the first.
								Directory.CreateDirectory(internetCropPath);
								Directory.CreateDirectory(portraitCropPath);
								Directory.CreateDirectory(yearbookCropPath);

								string yb = Path.Combine(CropDirectory, "YearbookCrop");
								string id = Path.Combine(CropDirectory, "IDCrop");
								string it = Path.Combine(CropDirectory, "InternetCrop");

								// The output format follows filetype, not the source file. ".png"
								// and ".bmp" save in those formats, and every other value saves
								// JPEG with a .jpg extension; a.png with filetype ".jpeg" becomes
								// a.jpg.
								switch (filetype)
								{
									case ".png":
										cropImageInternet.Save(Path.Combine(internetCropPath, Path.ChangeExtension(imageName, ".png")), ImageFormat.Png);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, Path.ChangeExtension(imageName, ".png")), ImageFormat.Png);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, Path.ChangeExtension(imageName, ".png")), ImageFormat.Png);
										break;
									case ".bmp":
										cropImageInternet.Save(Path.Combine(internetCropPath, Path.ChangeExtension(imageName, ".bmp")), ImageFormat.Bmp);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, Path.ChangeExtension(imageName, ".bmp")), ImageFormat.Bmp);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, Path.ChangeExtension(imageName, ".bmp")), ImageFormat.Bmp);
										break;
									case ".jpeg":
										cropImageInternet.Save(Path.Combine(internetCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										break;
									case "Default":
										cropImageInternet.Save(Path.Combine(internetCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										break;
									default:
										cropImageInternet.Save(Path.Combine(internetCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, Path.ChangeExtension(imageName, ".jpg")), ImageFormat.Jpeg);
										break;
								}
							}
						}
						catch (Exception e)
						{
							DirectoryInfo d = new DirectoryInfo(imagePath);
							File.Copy(d.FullName, Path.Combine(RejectDirectory, d.Name), true);
						}

						// Progress advances once for each photo that reached cropping, whether its
						// crops were saved or rejected.
						uiRequest.Request = UIRequest.UpdateProgressBar;
						uiRequest.Input = ++progressCount;
						ReportProgress(uiRequest);
					}
				}
				catch (Exception ex)
				{
					uiRequest.Request = UIRequest.Error;
					uiRequest.Input =
						"Autocrop error: \n  " + ex.Message;
					ReportProgress(uiRequest);
					return null;
				}
			}

			// Unindexed photos get no database update; this loop only crops and saves, into
			// subfolders of the unindexed folder.
			if (job != "")
			{
				for (int i = 0; i < unindexedFiles.Length; i++)
				{
					PreventSleep();

					string imagePath = unindexedFiles[i];

					try
					{

						Image preCropPhoto;
						using (FileStream fs = new
							FileStream(imagePath,
							FileMode.Open, FileAccess.Read))
						{
							// The image reads its stream for its lifetime: a copy in memory stays open
							var photoData = new MemoryStream();
							fs.CopyTo(photoData);
							preCropPhoto = Image.FromStream(photoData);
							fs.Close();
						}

						// Rejects from this loop go into the same reject folder as indexed ones.
						var faceList = await FaceUtilities.returnFace(imagePath, FaceUtilities.faceClient, RejectDirectory);

						if (faceList == null)
							continue;

						if (faceList.Count > 0)
						{
							DetectedFace face = faceList[0];
							Rectangle internetCrop = FaceUtilities.constructCropRect(preCropPhoto, face, 0.4);
							Rectangle portraitCrop = FaceUtilities.constructCropRect(preCropPhoto, face, 0.45);
							Rectangle yearbookCrop = FaceUtilities.constructCropRect(preCropPhoto, face, 0.5);
							
							try
							{
								// A null crop throws when Save is called on it and is caught
								// below, which copies the original to the reject folder.
								Image cropImageInternet = FaceUtilities.cropImage(preCropPhoto, internetCrop);
								Image cropImagePortrait = FaceUtilities.cropImage(preCropPhoto, portraitCrop);
								Image cropImageYearbook = FaceUtilities.cropImage(preCropPhoto, yearbookCrop);

								// These crops keep the source file name and extension whatever
								// format they are saved in; b.jpg saved with filetype ".png" is
								// still named b.jpg.
								string imageName = Path.GetFileName(unindexedFiles[i]);
								string internetCropPath = Path.Combine(UnindexedCropDirectory, "InternetCrop");
								string portraitCropPath = Path.Combine(UnindexedCropDirectory, "YearbookCrop");
								string yearbookCropPath = Path.Combine(UnindexedCropDirectory, "IDCrop");

								Directory.CreateDirectory(internetCropPath);
								Directory.CreateDirectory(portraitCropPath);
								Directory.CreateDirectory(yearbookCropPath);

								string yb = Path.Combine(CropDirectory, "YearbookCrop");
								string id = Path.Combine(CropDirectory, "IDCrop");
								string it = Path.Combine(CropDirectory, "InternetCrop");

								// The same format choice as the indexed loop, with ".jpg" listed
								// on its own; every value other than ".png" and ".bmp" saves JPEG.
								switch (filetype)
								{
									case ".jpg":

										cropImageInternet.Save(Path.Combine(internetCropPath, imageName), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, imageName), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, imageName), ImageFormat.Jpeg);

										break;
									case ".png":

										cropImageInternet.Save(Path.Combine(internetCropPath, imageName), ImageFormat.Png);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, imageName), ImageFormat.Png);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, imageName), ImageFormat.Png);

										break;
									case ".bmp":

										cropImageInternet.Save(Path.Combine(internetCropPath, imageName), ImageFormat.Bmp);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, imageName), ImageFormat.Bmp);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, imageName), ImageFormat.Bmp);

										break;
									case ".jpeg":

										cropImageInternet.Save(Path.Combine(internetCropPath, imageName), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, imageName), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, imageName), ImageFormat.Jpeg);

										break;
									case "Default":

										cropImageInternet.Save(Path.Combine(internetCropPath, imageName), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, imageName), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, imageName), ImageFormat.Jpeg);

										break;
									default:

										cropImageInternet.Save(Path.Combine(internetCropPath, imageName), ImageFormat.Jpeg);
										cropImagePortrait.Save(Path.Combine(portraitCropPath, imageName), ImageFormat.Jpeg);
										cropImageYearbook.Save(Path.Combine(yearbookCropPath, imageName), ImageFormat.Jpeg);

										break;
								}
							}
							catch (Exception e)
							{
								DirectoryInfo d = new DirectoryInfo(imagePath);
								File.Copy(d.FullName, Path.Combine(RejectDirectory, d.Name), true);
							}

							uiRequest.Request = UIRequest.UpdateProgressBar;
							uiRequest.Input = ++progressCount;
							ReportProgress(uiRequest);
						}
					}
					catch (Exception ex)
					{
						uiRequest.Request = UIRequest.Error;
						uiRequest.Input =
							"Autocrop error: \n  " + ex.Message;
						ReportProgress(uiRequest);

						return null;
					}
				}
			}

			uiRequest.Request = UIRequest.CloseProgressBar;
			ReportProgress(uiRequest);

			// Completion is reported only after both loops finish, and it carries the job number,
			// crop folder and reject folder.
			Tuple<string, string, string> t = new Tuple<string, string, string>(job, CropDirectory, RejectDirectory);
			ReportCompletion(t);

			return null;
		}

		/// <summary>
		/// Requests away mode together with ES_CONTINUOUS, so the request stays in force on this
		/// thread after the call returns.
		/// </summary>
		private void PreventSleep()
		{
			// Where the host has no kernel32 (Mono on Linux), its sleep is left as it is.
			try { SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_AWAYMODE_REQUIRED); }
			catch (TypeLoadException) { }
		}
	}
}
