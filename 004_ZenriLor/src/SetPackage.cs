using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the Packages table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class SetPackage : PicSureDatabaseRow, IPackage
    {
        SQLiteParameter packageKey, packageSetKey, code, price, description;

        internal SetPackage() : base(PicSureDatabase.Packages)
        {
            int index = 0;
            packageKey = GetFieldReference("PackageKey", index++);
            packageSetKey = GetFieldReference("PackageSetKey", index++);
            code = GetFieldReference("Code", index++);
            price = GetFieldReference("Price", index++);
            description = GetFieldReference("Description", index++);
            GetFieldReference(null, index);
        }

        internal SetPackage(int packageKey) : this()
        {
            this.packageKey.Value = packageKey;
        }

        public int PackageKey
        {
            get { return fromNullableInt(packageKey.Value); }
            set { packageKey.Value = toNullableInt(value); }
        }

        public int PackageSetKey
        {
            get { return fromNullableInt(packageSetKey.Value); }
            set { packageSetKey.Value = toNullableInt(value); }
        }

        public string Code
        {
            get { return (string)code.Value; }
            set { code.Value = value; }
        }

        public int Price
        {
            get { return fromNullableInt(price.Value); }
            set { price.Value = toNullableInt(value); }
        }

        public string Description
        {
            get { return (string)description.Value; }
            set { description.Value = value; }
        }
    }
}
