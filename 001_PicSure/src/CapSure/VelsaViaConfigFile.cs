/*
 * Keeps the station's persistent settings in static fields, which the static constructor loads
 * once from two files under the user's ApplicationData folder. CapSure.Config.dat is binary: an
 * Int32 frame counter, then four length-prefixed session strings. CapSureSysID.dat is text, with
 * one line each for id, tag, GUID, version and register value. Callers change values through the
 * properties, and the values only reach disk when SaveConfigFileData or SaveSysIDData is called.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CapSure
{
    class VelsaViaConfigFile
    {
        /// <summary>
        /// Shared by load and save; each call opens a fresh stream into it.
        /// </summary>
        private static FileStream configDataStream;
        private static BinaryReader configDataReader;
        private static BinaryWriter configDataWriter;
        private static StreamWriter sysIDDataWriter;
        private static StreamReader sysIDDataReader;
        /// <summary>
        /// -1 until a counter is read, which lets LoadConfigFileData tell an unreadable file from
        /// one that simply holds no session.
        /// </summary>
        private static int photoFrameNumber = -1;
        private static string capsureRegister = null;
        private static string capSureIDGUID = null;
        private static string capSureID = null;
        private static string capSureTag = null;
        private static string capSureVer = null;
        private static string sessionJobNumber = null;
        private static string sessionSiteName = null;
        private static string sessionContactName = null;
        private static string sessionDateTime = null;
        private static string configDataStreamName = "VelsaVia Photo Systems\\CapSure.Config.dat";
        private static string sysIDDataStreamName = "VelsaVia Photo Systems\\CapSureSysID.dat";


        /// <summary>
        /// Runs before first use of any member. Load failures appear as message boxes and leave
        /// unread fields at their defaults instead of throwing.
        /// </summary>
        static VelsaViaConfigFile()
        {
            LoadConfigFileData();
            LoadSysIDData();
        }

        public static string CapSureIDGUID
        {
            get { return capSureIDGUID; }
            set { capSureIDGUID = value; }
        }
        public static string CapSureID
        {
            get { return capSureID; }
            set { capSureID = value; }
        }
        public static string CapSureVer
        {
            get { return capSureVer; }
            set { capSureVer = value; }
        }
        public static string CapSureTag
        {
            get { return capSureTag; }
            set { capSureTag = value; }
        }
        public static string CapSureRegister
        {
            get { return capsureRegister; }
            set { capsureRegister = value; }
        }

        public static int PhotoFrameNumber
        {
            get { return photoFrameNumber; }
            set { photoFrameNumber = value; }
        }

        /// <summary>
        /// Each read advances the counter and returns the new value, so the first read after -1
        /// gives 0; the change stays in memory until SaveConfigFileData.
        /// </summary>
        public static int NextPhotoFrameNumber
        {
            get { return photoFrameNumber = photoFrameNumber + 1; }
        }

        public static string SessionJobNumber
        {
            get { return sessionJobNumber; }
            set { sessionJobNumber = value; }
        }

        public static string SessionSiteName
        {
            get { return sessionSiteName; }
            set { sessionSiteName = value; }
        }

        public static string SessionContactName
        {
            get { return sessionContactName; }
            set { sessionContactName = value; }
        }

        public static string SessionDateTime
        {
            get { return sessionDateTime; }
            set { sessionDateTime = value; }
        }

        /// <summary>
        /// ReadLine returns null past the end, so a short file leaves later fields null; a line
        /// written from a null value reads back as an empty string.
        /// </summary>
        public static void LoadSysIDData()
        {
            try
            {
                sysIDDataReader = new StreamReader(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), sysIDDataStreamName));
                capSureID = sysIDDataReader.ReadLine();
                capSureTag = sysIDDataReader.ReadLine();
                capSureIDGUID = sysIDDataReader.ReadLine();
                capSureVer = sysIDDataReader.ReadLine();
                capsureRegister = sysIDDataReader.ReadLine();
                sysIDDataReader.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show("CapSureSysID.dat exception\n" + exception.Message);
            }
        }

        private static void LoadConfigFileData()
        {
            try
            {
                configDataStream = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), configDataStreamName), FileMode.Open);
                configDataReader = new BinaryReader(configDataStream);
                photoFrameNumber = configDataReader.ReadInt32();
                sessionJobNumber = configDataReader.ReadString();
                sessionSiteName = configDataReader.ReadString();
                sessionContactName = configDataReader.ReadString();
                sessionDateTime = configDataReader.ReadString();
            }
            catch (EndOfStreamException exception)
            {
                // A file that ends right after the counter is the no-session form and loads
                // silently; an end before the counter is reported.
                if (photoFrameNumber < 0)
                {
                    MessageBox.Show("VelsaVia.Config.dat exception\n" + exception.Message);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("VelsaVia.Config.dat exception\n" + exception.Message);
            }
            finally
            {
                // Closing the reader also closes its stream; the null checks cover a file that
                // never opened.
                if (configDataReader != null)
                    configDataReader.Close();
                if (configDataStream != null)
                {
                    configDataStream.Close();
                    configDataStream.Dispose();
                }
            }
        }

        public static void SaveConfigFileData()
        {
            // Not wrapped in try, so I/O failures reach the caller. FileMode.Create replaces any
            // existing file, but the VelsaVia Photo Systems folder must already exist.
            configDataStream = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), configDataStreamName), FileMode.Create);
            configDataWriter = new BinaryWriter(configDataStream);
            configDataWriter.Write(photoFrameNumber);
            // Without a session the file holds just the counter, which loads as no session.
            if (sessionJobNumber != null)
            {
                // BinaryWriter.Write throws on a null string, so once a job number is set the
                // site, contact and date fields must be non-null too.
                configDataWriter.Write(sessionJobNumber);
                configDataWriter.Write(sessionSiteName);
                configDataWriter.Write(sessionContactName);
                configDataWriter.Write(sessionDateTime);
            }
            configDataWriter.Close();
            configDataStream.Close();
            configDataStream.Dispose();
        }

        public static void SaveSysIDData()
        {
            try
            {
                // Overwrites the file; line order must match LoadSysIDData.
                sysIDDataWriter = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), sysIDDataStreamName));
                sysIDDataWriter.WriteLine(CapSureID);
                sysIDDataWriter.WriteLine(capSureTag);
                sysIDDataWriter.WriteLine(capSureIDGUID);
                sysIDDataWriter.WriteLine(capSureVer);
                sysIDDataWriter.WriteLine(capsureRegister);
                sysIDDataWriter.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show("CapSureSysID.dat exception\n" + exception.Message);
            }
        }
    }
}
