using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the CapsureEntries table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class CapSureEntry : PicSureDatabaseRow
    {
        SQLiteParameter capsureEntryKey, capSureName, guid, tag, version;

        internal CapSureEntry() : base(PicSureDatabase.CapsureEntries)
        {
            int index = 0;
            capsureEntryKey = GetFieldReference("CapsureEntryKey", index++);
            capSureName = GetFieldReference("CapSureName", index++);
            guid = GetFieldReference("Guid", index++);
            tag = GetFieldReference("Tag", index++);
            version = GetFieldReference("Version", index++);
            GetFieldReference(null, index);
        }

        internal CapSureEntry(int capsureEntryKey) : this()
        {
            this.capsureEntryKey.Value = capsureEntryKey;
        }

        public int CapsureEntryKey
        {
            get { return fromNullableInt(capsureEntryKey.Value); }
            set { capsureEntryKey.Value = toNullableInt(value); }
        }

        public string CapSureName
        {
            get { return (string)capSureName.Value; }
            set { capSureName.Value = value; }
        }

        public string Guid
        {
            get { return (string)guid.Value; }
            set { guid.Value = value; }
        }

        public string Tag
        {
            get { return (string)tag.Value; }
            set { tag.Value = value; }
        }

        public string Version
        {
            get { return (string)version.Value; }
            set { version.Value = value; }
        }
    }
}
