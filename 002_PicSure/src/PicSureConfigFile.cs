/*
 * Keeps a photo frame counter and four session strings in static fields. They are loaded once from
 * a binary file in the application data folder when the class is first used, and written back only
 * when SaveConfigFileData is called. The file holds an Int32 counter, followed by four
 * length-prefixed strings when a session is set, so load and save must keep the same field order.
 * Read failures are shown in a message box rather than thrown, and any field that could not be
 * read keeps its default.
 */
using System.IO;
using System.Windows.Forms;

namespace PicSure
{
    class PicSureConfigFile      // PicSure config data file class...
    {
        private static FileStream configDataStream;
        private static BinaryReader configDataReader;
        private static BinaryWriter configDataWriter;

        private static int photoFrameNumber;
        private static string sessionJobNumber;
        private static string sessionSiteName;
        private static string sessionContactName;
        private static string sessionDateTime;

        private static string configDataStreamName;

        /// <summary>
        /// Runs once, before any member of the class is first used, so every property already
        /// reflects the file or the defaults set here.
        /// </summary>
        static PicSureConfigFile()
        {
            photoFrameNumber = -1;
            sessionJobNumber = null;
            sessionSiteName = null;
            sessionContactName = null;
            sessionDateTime = null;

            configDataStreamName = "PicSure.Config.dat";

            LoadConfigFileData();
        }

        public static int PhotoFrameNumber
        {
            set { PicSureConfigFile.photoFrameNumber = value; }
            get { return PicSureConfigFile.photoFrameNumber; }
        }

        public static int NextPhotoFrameNumber
        {
            // Increments before returning, so from the default -1 the first call gives 0, then 1,
            // and so on. The new value stays in memory until SaveConfigFileData writes it.
            get { return ++PicSureConfigFile.photoFrameNumber; }
        }

        public static string SessionJobNumber
        {
            set { PicSureConfigFile.sessionJobNumber = value; }
            get { return PicSureConfigFile.sessionJobNumber; }
        }

        public static string SessionSiteName
        {
            set { PicSureConfigFile.sessionSiteName = value; }
            get { return PicSureConfigFile.sessionSiteName; }
        }

        public static string SessionContactName
        {
            set { PicSureConfigFile.sessionContactName = value; }
            get { return PicSureConfigFile.sessionContactName; }
        }

        public static string SessionDateTime
        {
            set { PicSureConfigFile.sessionDateTime = value; }
            get { return PicSureConfigFile.sessionDateTime; }
        }

        // loadConfigFileData()
        //
        private static void LoadConfigFileData()
        {
            try
            {
                // The folder comes from PicSureForm.Ref, so that form must already be usable when
                // this class is first touched; the same holds for saving.
                string fullDataStreamName = Path.Combine
                    (PicSureForm.Ref.AppDataFolderPath, configDataStreamName);
                // FileMode.Open throws when the file does not exist. That lands in the general
                // catch below, which shows a message and leaves every field at its default.
                configDataStream = new FileStream(fullDataStreamName,
                    FileMode.Open);
                configDataReader = new BinaryReader(configDataStream);

                photoFrameNumber = configDataReader.ReadInt32();
                sessionJobNumber = configDataReader.ReadString();
                sessionSiteName = configDataReader.ReadString();
                sessionContactName = configDataReader.ReadString();
                sessionDateTime = configDataReader.ReadString();
            }
            catch (EndOfStreamException ex)
            {
                // A file saved without a session holds only the counter, so the first ReadString
                // reaches the end. If the counter has been read as, say, 12, no message is shown
                // and the session stays null. A message appears only when the counter itself was
                // missing or was saved as -1.
                if (photoFrameNumber < 0)
                {
                    // most likely, exception when reading binary config file
                    // before capturing first photo frame...
                    MessageBox.Show(
                        "PicSure.Config.dat exception\n" + ex.Message);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    "PicSure.Config.dat exception\n" + ex.Message);
            }
            finally
            {
                // Either may be null if opening the file failed before it was assigned.
                if (configDataReader != null)
                {
                    configDataReader.Close();
                }
                if (configDataStream != null)
                {
                    configDataStream.Close();
                    configDataStream.Dispose();
                }
            }
        }

        // saveConfigFileData()
        //
        public static void SaveConfigFileData()
        {
            string fullDataStreamName = Path.Combine
                (PicSureForm.Ref.AppDataFolderPath, configDataStreamName);
            // FileMode.Create truncates the existing file. The four session strings are set
            // together, because BinaryWriter.Write(string) throws on null.
            configDataStream = new FileStream(fullDataStreamName,
                FileMode.Create);
            configDataWriter = new BinaryWriter(configDataStream);

            // Written first as an Int32 to match the ReadInt32 that starts the load; the strings
            // that follow must keep the load's order.
            configDataWriter.Write(photoFrameNumber);
            // Without a session the file holds just the counter, which loads as no session.
            if (sessionJobNumber != null)
            {
                configDataWriter.Write(sessionJobNumber);
                configDataWriter.Write(sessionSiteName);
                configDataWriter.Write(sessionContactName);
                configDataWriter.Write(sessionDateTime);
            }

            configDataWriter.Close();
            configDataStream.Close();
            configDataStream.Dispose();
        }
    }
}
