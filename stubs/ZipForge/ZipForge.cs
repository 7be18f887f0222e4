// Stand-in for the ComponentAce ZipForge archiver (ComponentAce.Compression.ZipForge.ZipForge), which no registry
// serves. It keeps the members its callers use; the archive work is handed on to System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace ComponentAce.Compression.Archiver
{
    public enum CompressionLevel { None, Fastest, Normal, Max }

    /// <summary>One file of the archive, found by FindFirst and FindNext.</summary>
    public class ArchiveItem
    {
        /// <summary>Name of the file in the archive, with its folder.</summary>
        public string FileName;
    }
}

namespace ComponentAce.Compression.ZipForge
{
    using ComponentAce.Compression.Archiver;

    public class ZipForge
    {
        ZipArchive archive;
        List<ZipArchiveEntry> found;
        int foundIndex;

        /// <summary>Compression of the files added; None stores them as they are.</summary>
        public CompressionLevel CompressionLevel { get; set; } = CompressionLevel.Normal;

        /// <summary>Path of the archive file that OpenArchive opens.</summary>
        public string FileName { get; set; }

        /// <summary>Number of files in the open archive.</summary>
        public long FileCount { get { return archive.Entries.Count(entry => entry.Name != ""); } }

        public void OpenArchive(FileMode mode)
        {
            archive = new ZipArchive(new FileStream(FileName, mode), mode == FileMode.Open ? ZipArchiveMode.Read : ZipArchiveMode.Update);
        }

        public void CloseArchive()
        {
            archive?.Dispose();
            archive = null;
        }

        /// <summary>
        /// Finds the first file whose name matches the mask ("*.jpg"), as Windows matches it; false when none does.
        /// </summary>
        public bool FindFirst(string fileMask, ref ArchiveItem item)
        {
            Regex mask = new Regex("^" + Regex.Escape(fileMask).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            found = archive.Entries.Where(entry => entry.Name != "" && mask.IsMatch(entry.Name)).ToList();
            foundIndex = -1;
            return FindNext(ref item);
        }

        /// <summary>Finds the next file that matches the mask of FindFirst; false after the last.</summary>
        public bool FindNext(ref ArchiveItem item)
        {
            if (++foundIndex >= found.Count) return false;
            item.FileName = found[foundIndex].FullName;
            return true;
        }

        /// <summary>Writes the contents of the archive's file to the stream.</summary>
        public void ExtractToStream(string fileName, Stream stream)
        {
            ZipArchiveEntry entry = archive.GetEntry(fileName) ?? archive.Entries.First(e => e.FullName.Replace('\\', '/') == fileName.Replace('\\', '/'));
            using (Stream entryStream = entry.Open()) entryStream.CopyTo(stream);
        }
    }
}
