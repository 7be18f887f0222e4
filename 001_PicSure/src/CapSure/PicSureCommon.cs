/*
 * Holds application-wide state in static fields: the serial number and user name, logo picture
 * boxes, form and envelope images, the background task server and an envelope-printing flag.
 * Nothing here assigns them, so they stay null or false until set elsewhere.
 */
using System.Windows.Forms;    // PictureBox
using System.Drawing;       // Image, Size

namespace CapSure
{
    static class PicSureCommon
    {
        public static string                SystemSerialNumber;
        public static string                UserName;

        public static PictureBox            PicSureLargeLogo;
        public static PictureBox            PicSureSmallLogo;

        public static Image                 OrderFormImage;
        public static Image                 EnvelopeImage;
        public static Image                 GreenArrowImage;

        public static BackgroundTaskServer  BackgroundServer;
        public static BackgroundTask        GetPhotoFileImage;

        public static bool PrintEnvelopeBitmap;
    }
}
