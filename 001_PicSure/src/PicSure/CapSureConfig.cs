/*
 * Keeps the program's settings in static fields loaded from two files in the app data folder, and
 * writes changes back. Identity values (ordinal, GUID, version, install-verified flag, ID) live
 * one per line in a text file, and each of their setters rewrites its line at once. Frame number
 * and session details live in a binary state file; their setters change memory only, and they
 * reach disk only when SaveStateFile is called. The static constructor loads both files on first
 * use of the class, and any load failure goes to reportInitializationFailure.
 */
using System;
using System.IO;
using VelsaVia;

namespace CapSure
{
    class CapSureConfig
    {
      static        FileStream              configDataStream;
      static        BinaryReader            configDataReader;
      static        BinaryWriter            configDataWriter;
      static        int                     photoFrameNumber = -1;
      static        Guid                    capSureGuid;
      static        string                  capSureID = "";
      static        int                     capSureOrdinal;
      static        string                  capSureVersion = "";
      static        bool                    isInstallVerified;

      static        string                  sessionJobNumber = null;
      static        string                  sessionSiteName = null;
      static        string                  sessionContactName = null;
      static        string                  sessionDateTime = null;

      static readonly    string                  stateDataStreamName = "CapSure.State.dat";
      static readonly    string                  sysIDDataStreamName = "CapSureSysID.dat";


        /// <summary>
        /// Runs once, before the first member is used, so CapSureForm.Ref.AppDataFolderPath must
        /// already be usable by then.
        /// </summary>
        static CapSureConfig()
        {
            loadStateFile();
            loadSysIDData();
        }


        public  static Guid         CapSureGuid
        {
            get {return capSureGuid;}
            set {
                    capSureGuid = value;
                    setConfigItem(1, capSureGuid);
                }
        }


        public  static string       CapSureId
        {
            get { return capSureID; }
            set {
                    capSureID = value;
                    setConfigItem(4, capSureID);
                }
        }


        public  static int          CapSureOrdinal
        {
            get { return capSureOrdinal; }
            set {
                    capSureOrdinal = value;
                    // A value over 999 throws before setConfigItem runs, so the file never gets an
                    // ordinal wider than the three digits CapSureOrdinalString pads to.
                    if(capSureOrdinal > 999)
                        throw new Exception("Invalid CapSure ordinal greater than 999.");
                    setConfigItem(0, capSureOrdinal); 
                }
        }


        public  static string       CapSureOrdinalString
        {
            // Pads to three digits, so an ordinal of 42 gives "042".
            get{    return capSureOrdinal.ToString("D3");    }
        }


        public  static string       CapSureVersion
        {
            get { return capSureVersion; }
            set { 
                    capSureVersion = value;
                    setConfigItem(2, capSureVersion);
                }
        }


        public  static bool         IsInstallVerified
        {
            get { return isInstallVerified; }
            set {
                    isInstallVerified = value;
                    setConfigItem(3, isInstallVerified? "1" : "0");
                }
        }



        public  static int          PhotoFrameNumber
        {
            get { return photoFrameNumber; }
            set { photoFrameNumber = value; }
        }


        public  static int          NextPhotoFrameNumber
        {
            // Reading this property increments the stored counter. Starting from the default of
            // -1, the first read returns 0.
            get
            {   return ++ photoFrameNumber;    }
        }


        public  static string       SessionJobNumber
        {
            get { return sessionJobNumber; }
            set { sessionJobNumber = value; }
        }


        public  static string       SessionSiteName
        {
            get { return sessionSiteName; }
            set { sessionSiteName = value; }
        }




        public  static string       SessionContactName
        {
            get { return sessionContactName; }
            set { sessionContactName = value; }
        }


        public  static string       SessionDateTime
        {
            get { return sessionDateTime; }
            set { sessionDateTime = value; }
        }


        // the SysID file is for data that the user should not be able to change (AKA Software Integrity)
        static private void setConfigItem(int itemIndex, object item)
        {
          string sysIDDataStreamPath  = Path.Combine(CapSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);
          string[] theConfigState     = File.ReadAllLines(sysIDDataStreamPath);

          theConfigState[itemIndex] = item.ToString();

          File.WriteAllLines(sysIDDataStreamPath, theConfigState);
        }
        static private void loadSysIDData()
        {
          try{
              string sysIDDataStreamPath = Path.Combine(CapSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);

              string[] configStateFromFile = File.ReadAllLines(sysIDDataStreamPath);

              // The line order read here must match the indexes the setters pass to setConfigItem.
              capSureOrdinal   = Convert.ToInt32(configStateFromFile[0]);
              string s         = configStateFromFile[1];
              capSureGuid      = new Guid(s);
              capSureVersion   = configStateFromFile[2];
              // Any text other than exactly "1" counts as not verified.
              isInstallVerified= configStateFromFile[3] == "1";
              capSureID        = configStateFromFile[4];

              }
          catch(Exception exception)
              {
                reportInitializationFailure(exception);
              }
        }


        static private void loadStateFile()
        {
          try{
                string stateDataStreamPath = Path.Combine(CapSureForm.Ref.AppDataFolderPath, stateDataStreamName);

                // When the current state file is absent, a file under the older name is renamed to
                // the current name and then read like any other state file.
                if(! File.Exists(stateDataStreamPath))
                    {
                      string oldDataStreamPath = Path.Combine(CapSureForm.Ref.AppDataFolderPath, "CapSure.Config.dat");

                      if(File.Exists(oldDataStreamPath))
                        {
                          File.Move(oldDataStreamPath, stateDataStreamPath);
                          if(new FileInfo(stateDataStreamPath).Length == 0) return;
                        }
                    }


               // An empty state file leaves the in-memory defaults in place. If neither file
               // exists, FileInfo.Length throws FileNotFoundException, which the catch below
               // reports as a startup failure.
               if(new FileInfo(stateDataStreamPath).Length == 0) return;

               configDataStream = new FileStream(stateDataStreamPath, FileMode.Open);
               configDataReader = new BinaryReader(configDataStream);

               // Reads fields in the same order, and with the same types, that SaveStateFile
               // writes them; BinaryReader.ReadString expects the length prefix that
               // BinaryWriter.Write(string) puts before each string.
               photoFrameNumber       = configDataReader.ReadInt32(); 
               sessionJobNumber       = configDataReader.ReadString();    
               sessionSiteName        = configDataReader.ReadString();
               sessionContactName     = configDataReader.ReadString();
               sessionDateTime        = configDataReader.ReadString();
              }

          catch (EndOfStreamException endOfStreamException)
              {
                  reportInitializationFailure(endOfStreamException);
              }
          catch (Exception exception)
              {
                  reportInitializationFailure(exception);
              }

          configDataReader.Close();
          configDataStream.Close();
          configDataStream.Dispose();
        }



        public static void  SaveStateFile()
        {
            string stateDataStreamPath = Path.Combine(CapSureForm.Ref.AppDataFolderPath, stateDataStreamName);

            // FileMode.Create replaces any existing state file, so each save holds only the
            // current values.
            configDataStream = new FileStream(stateDataStreamPath, FileMode.Create);
            configDataWriter = new BinaryWriter(configDataStream);

            // Writes an Int32 and then four length-prefixed strings. Keep this order in step with
            // loadStateFile.
            configDataWriter.Write(photoFrameNumber);
            configDataWriter.Write(sessionJobNumber);
            configDataWriter.Write(sessionSiteName);
            configDataWriter.Write(sessionContactName);
            configDataWriter.Write(sessionDateTime);

            configDataWriter.Close();
            configDataStream.Close();
            configDataStream.Dispose();
        }




        private    static void reportInitializationFailure(Exception exception)
        {
          // Used by both loaders, so a bad or unreadable file at startup is passed to
          // CapSureApp.Abend with one shared message.
          CapSureApp.Abend("CapSure failed during initialization.", exception);
        }
    }
}
