using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the PackageSets table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class PackageSet : PicSureDatabaseRow
    {
        SQLiteParameter packageSetKey, name, description;

        internal PackageSet() : base(PicSureDatabase.PackageSets)
        {
            int index = 0;
            packageSetKey = GetFieldReference("PackageSetKey", index++);
            name = GetFieldReference("Name", index++);
            description = GetFieldReference("Description", index++);
            GetFieldReference(null, index);
        }

        internal PackageSet(int packageSetKey) : this()
        {
            this.packageSetKey.Value = packageSetKey;
        }

        public int PackageSetKey
        {
            get { return fromNullableInt(packageSetKey.Value); }
            set { packageSetKey.Value = toNullableInt(value); }
        }

        public string Name
        {
            get { return (string)name.Value; }
            set { name.Value = value; }
        }

        public string Description
        {
            get { return (string)description.Value; }
            set { description.Value = value; }
        }
    }
}
