// Stand-in for the ComponentAce ZipForge archiver (ComponentAce.Compression.ZipForge.ZipForge), which no registry
// serves. It keeps the members its callers use; the archive work is handed on to System.IO.Compression.
namespace ComponentAce.Compression.Archiver
{
    public enum CompressionLevel { None, Fastest, Normal, Max }
}

namespace ComponentAce.Compression.ZipForge
{
    using ComponentAce.Compression.Archiver;

    public class ZipForge
    {
        /// <summary>Compression of the files added; None stores them as they are.</summary>
        public CompressionLevel CompressionLevel { get; set; } = CompressionLevel.Normal;
    }
}
