using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;

namespace PicSure {
class PicSureConfigFile {

    static FileStream configDataStream;
    static BinaryReader configDataReader;
    static BinaryWriter configDataWriter;

    static int photoFrameNumber = -1;	/* Current picture number being taken */
    static Guid capSureIDGUID;
    static string capSureID = "0";
    static string capSureVer = "";
    static string tag = "";

    static string sessionJobNumber 	= null;
    static string sessionSiteName	= null;
    static string sessionContactName	= null;
    static string sessionDateTime	= null;

    const string configDataStreamName = "CapSure.Config.dat";
    const string sysIDDataStreamName =  "CapSureSysID.dat";

    /// <summary>
    /// Runs on first use of the class. Load errors are shown rather than thrown, so the fields keep
    /// their defaults.
    /// </summary>
    static PicSureConfigFile() {
	LoadConfigFileData();
	LoadSysIDData();
    }

    public static Guid CapSureIDGUID { get { return capSureIDGUID; } set {capSureIDGUID = value; } }
    public static string CapSureID { get { return capSureID; } set {capSureID = value; } }
    public static string Tag { get { return tag; } set {tag = value; } }

    public static int PhotoFrameNumber { get { return photoFrameNumber; } set { photoFrameNumber = value; } }
    /// <summary>
    /// Increments before returning. Starting from -1, the first frame number is 0.
    /// </summary>
    public static int NextPhotoFrameNumber { get { return ++photoFrameNumber; } }

    public static string SessionJobNumber { get { return sessionJobNumber; } set { sessionJobNumber = value; } }
    public static string SessionSiteName { get { return sessionSiteName; } set { sessionSiteName = value; } }
    public static string SessionContactName { get { return sessionContactName; } set { sessionContactName = value; } }
    public static string SessionDateTime { get { return sessionDateTime; } set { sessionDateTime = value; } }

    /// <summary>
    /// This function enables API to set CapSureId via this dll. It modifies the first string in the CapSureSysID.dat file.
    /// </summary>
    public static void setCapSureId(int id) {
        string PicSureConfigPath = Path.Combine(PicSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);
        var lines = File.ReadAllLines(PicSureConfigPath);
        // The sys ID file is line-based: 0 id, 1 GUID, 2 version, 3 verified flag, 4 tag. A file
        // with fewer lines throws here. Only the file changes; the cached fields update on the
        // next LoadSysIDData.
        lines[0] = id.ToString();
        File.WriteAllLines(PicSureConfigPath, lines); // this will overwrite the file
    }

    /// <summary>
    /// This function enables API to set CapSureTag via this dll. It modifies the fifth string in the CapSureSysID.dat file.
    /// </summary>
    public static void setCapSureTag(string tag) {
        string PicSureConfigPath = Path.Combine(PicSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);
        var lines = File.ReadAllLines(PicSureConfigPath);
        lines[4] = tag;
        File.WriteAllLines(PicSureConfigPath, lines); // this will overwrite the file
    }

    /// <summary>
    /// This function enables API to set Install Verification Bit via this dll. It modifies the fourth string in the CapSureSysID.dat file.
    /// TRUE: System is VERIFIED.
    /// FALSE: System is not verified.
    /// </summary>
    public static void setInstallVerification(int isVerified) {
        string PicSureConfigPath = Path.Combine(PicSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);
        var lines = File.ReadAllLines(PicSureConfigPath);
        // isInstallVerified accepts only the exact text "1".
        lines[3] = isVerified.ToString();
        File.WriteAllLines(PicSureConfigPath, lines); // this will overwrite the file
    }

    /// <summary>
    /// This function checks if the Installation is verified. Returns TRUE if installation is verified.
    /// </summary>
    public static bool isInstallVerified() {
        string PicSureConfigPath = Path.Combine(PicSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);
        var lines = File.ReadAllLines(PicSureConfigPath);
        if (lines[3] == "1")
            return true;
        else
            return false;
    }

    /// <summary>
    /// This method loads the data values from the sys Id data file.
    /// Errors are reported to the user.
    /// </summary>
    public static void LoadSysIDData() {
	try {
            string PicSureConfigPath = Path.Combine(PicSureForm.Ref.AppDataFolderPath, sysIDDataStreamName);
            var lines = File.ReadAllLines(PicSureConfigPath);
            // D4 pads to four digits, e.g. 7 becomes "0007".
            capSureID = Convert.ToInt32(lines[0]).ToString("D4");
            string capSureIdGuidText = lines[1];
            capSureIDGUID = new Guid(capSureIdGuidText);
            capSureVer = lines[2];
            tag = lines[4];
	} catch (Exception ex) {
	    MessageBox.Show("CapSureSysID.dat exception\n"+ex.Message);
	}    
    }

    /// <summary>
    /// This method loads the data values from the configuration data file.
    /// Errors are reported to the user.
    /// </summary>
    static void LoadConfigFileData() {
        try {
	    string pData = Path.Combine(PicSureForm.Ref.AppDataFolderPath,configDataStreamName);
	    // FileMode.Open throws if the file is missing; that error is reported in the general
	    // catch.
	    configDataStream = new FileStream(pData,FileMode.Open);
	    configDataReader = new BinaryReader(configDataStream);
            photoFrameNumber = configDataReader.ReadInt32();
            sessionJobNumber = configDataReader.ReadString();
            sessionSiteName = configDataReader.ReadString();
            sessionContactName = configDataReader.ReadString();
            sessionDateTime = configDataReader.ReadString();
        } catch (EndOfStreamException ex) {
            if (photoFrameNumber < 0)
                MessageBox.Show("PicSure.Config.dat exception\n"+ex.Message);
        } catch (Exception ex) {
            MessageBox.Show("PicSure.Config.dat exception\n"+ex.Message);
        }finally {
	   // Runs on every path, so the file is released even after a failed read.
	   if (configDataReader != null) configDataReader.Close();
	   if (configDataStream != null) {
	       configDataStream.Close();
	       configDataStream.Dispose();
	   }
	}
    }

    /// <summary>
    /// This method saves the current data into the data file
    /// </summary>
    public static void SaveConfigFileData() {
	string pData = Path.Combine(PicSureForm.Ref.AppDataFolderPath,configDataStreamName);
        // FileMode.Create truncates any existing file.
        configDataStream = new FileStream(pData, FileMode.Create);
        configDataWriter= new BinaryWriter(configDataStream);
	configDataWriter.Write(photoFrameNumber);
	// Without a session the file holds just the counter, which loads as no session.
	if (sessionJobNumber != null) {
	    // Once the job number is set, the other three session strings must also be non-null.
	    // BinaryWriter throws on a null string.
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
