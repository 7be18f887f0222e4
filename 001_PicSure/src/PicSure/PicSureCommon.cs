/*
 * Holds process-wide shared state: a worker delegate for background tasks, a millimetres-per-inch
 * constant, a sync or async choice, and static fields for user details, logos, images and the
 * background task server.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PicSure
{
	delegate object BackgroundTaskWorker(params object[] parameters);	// WORKER

	static class Constants
	{
		internal const float mmPerInch = 25.4f;
	}

	enum InvokeType
	{
		Async,
		Sync
	}

	static class PicSureCommon
	{
		public static string SystemSerialNumber;
		public static string UserName;
		public static PictureBox PicSureLargeLogo;
		public static PictureBox PicSureSmallLogo;
		public static Image OrderFormImage;
		public static Image EnvelopeImage;
		public static Image GreenArrowImage;
		public static BackgroundTaskServer BackgroundServer;
		public static BackgroundTask GetPhotoFileImage;
		public static bool PrintEnvelopeBitmap;
	}
}
