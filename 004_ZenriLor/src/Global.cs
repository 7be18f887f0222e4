namespace ZenriLor {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
  using System.Windows.Forms;
  using ComponentAce.Compression.Archiver;
  using ComponentAce.Compression.ZipForge;

  /// <summary>
  /// This class contains program-wide global values, the pricing sheet and the shared ComponentAce ZipForge component.
  /// </summary>
  internal static class Global {


    // Following are all constant strings or constant string values
    internal static readonly string    ProgramName = "PicSure Office";
    /// <summary>
    /// Drive letter with no colon; paths add ":\\", as in "C:\\PicSure Delivery\\".
    /// </summary>
    internal static readonly string    HomeDriveId = "C";
    /// <summary>
    /// Root folder of the home drive: "C:\" where drives have letters; where drives are mount points (Mono), the root
    /// mount point "/".
    /// </summary>
    internal static readonly string    HomeDriveRoot = Path.VolumeSeparatorChar == ':' ? HomeDriveId + ":\\" : "/";
    internal static readonly string    DepositoryFolderName  = "PicSure Depository";
    internal static readonly string     DatabaseFileName  = "$ZenriLor.db";
    internal static readonly string      DeliveryFolderName= "PicSure Delivery";
    internal static readonly string    LowResPhotoFolderName = "Source Image Files MidRes";
    internal static readonly string DepositoryFolderPath;
    internal static readonly string     DatabaseFilePath;
    internal static readonly string      DeliveryFolderPath = Path.Combine(HomeDriveRoot, DeliveryFolderName) + Path.DirectorySeparatorChar;
    
    #region ZipForge.ZipServer Global

    /// <summary>
    /// Instance of ComponentAce ZIPForge, a component used by various classes defined in this assembly.
    /// Because all classes use the same instance and ZipForge is not guaranteed to be thread-safe, only one class may use
    /// the instance at a time.
    /// </summary>
    internal static ZipForge ZipServer;
    #endregion

    // Stuff used by routines that create barcode disk image files
    internal readonly static bool DiskImage_TrimLeadingZeroes = true;

    /// <summary>
    /// Table of product prices, including three tiers of prices for batch orders.
    /// </summary>
    internal static DataTable PricingSheet = new DataTable();

    /// <summary>
    /// This Method looks for a database folder on every logical drive. If it finds it, it sets the
    /// global DepositoryFolderPath variable to the place where it is. If the folder is not found, it prompts the
    /// user to determine whether it should create it on the C drive.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static Global() {
      // Look for the folder on every drive, since users will not have write access to
      // Program Files folder. 
      List<string> DepositoryFolderFoundDrives = new List<string>();
      // DepositoryFolderPath is used as a scratch value while scanning and is overwritten later in
      // every path that continues.
      foreach(string d in Environment.GetLogicalDrives()) {
        DepositoryFolderPath = Path.Combine(d, DepositoryFolderName) + Path.DirectorySeparatorChar;
        if (Directory.Exists(DepositoryFolderPath)) DepositoryFolderFoundDrives.Add(d);
      }

      PricingSheet.Columns.Add("Product", typeof(string));
      // Price is Single while the values given are doubles; DataTable converts them on Rows.Add.
      PricingSheet.Columns.Add("Price", typeof(Single));
      PricingSheet.Rows.Add(new Object[] { "Yearbook", 4.0 });
      PricingSheet.Rows.Add(new Object[] { "Batch Order Tier 1", 0.07 });
      PricingSheet.Rows.Add(new Object[] { "Batch Order Tier 2", 0.04 });
      PricingSheet.Rows.Add(new Object[] { "Batch Order Tier 3", 0.09 });
      // Depository folders on more than one drive are treated as fatal, because the program could
      // not tell which database to use.
      if (DepositoryFolderFoundDrives.Count > 1) ZenriLor.Abend("Depository folder found on multiple drives.");
      if (DepositoryFolderFoundDrives.Count == 1)
          DepositoryFolderPath = Path.Combine(DepositoryFolderFoundDrives[0], DepositoryFolderName) + Path.DirectorySeparatorChar;
      else { // Folder not found on any drive.
        DialogResult r = MessageBox.Show(
          "Folder \"" + DepositoryFolderName + "\" not found on any drive.\n\n"
          + ProgramName + " requires this folder.\n" +
          "   To create it on your " + HomeDriveId + " drive, click OK.\n" +
          "   To terminate this program, click Cancel.\n" +
          "\n" +
          "When using this program the first time, choose OK.\n" +
          "Later, you can move this folder to the root folder of\n" +
          "any drive you prefer, and " + ProgramName + " will find it\n" +
          "the next time it starts.\n" +
          "\n" +
          "If not the first use, something unintentional may have\n" +
          "happened with the folder. You might want to choose\n" +
          "Cancel and investigate.",
          ProgramName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question
        );
        // Cancel ends the process from inside the static constructor, before any other member of
        // Global is used.
        if (r != DialogResult.OK) Environment.Exit(0);
        // OK always creates the folder on the home drive, and DatabaseFilePath then points inside
        // it.
        DepositoryFolderPath = Path.Combine(HomeDriveRoot, DepositoryFolderName) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(DepositoryFolderPath);
      }
      DatabaseFilePath = DepositoryFolderPath + DatabaseFileName;

      // Initialize a single ZipForge shared by this program.
      ZipServer = new ZipForge();
      // Archives are written without compression.
      ZipServer.CompressionLevel = CompressionLevel.None;
    }
  }
}
