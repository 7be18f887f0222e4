using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the JobPackages table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class JobPackage : PicSureDatabaseRow, IPackage
    {
        SQLiteParameter jobPackageKey, jobKey, code, price, description;

        internal JobPackage() : base(PicSureDatabase.JobPackages)
        {
            int index = 0;
            jobPackageKey = GetFieldReference("JobPackageKey", index++);
            jobKey = GetFieldReference("JobKey", index++);
            code = GetFieldReference("Code", index++);
            price = GetFieldReference("Price", index++);
            description = GetFieldReference("Description", index++);
            GetFieldReference(null, index);
        }

        internal JobPackage(int jobPackageKey) : this()
        {
            this.jobPackageKey.Value = jobPackageKey;
        }

        public int JobPackageKey
        {
            get { return fromNullableInt(jobPackageKey.Value); }
            set { jobPackageKey.Value = toNullableInt(value); }
        }

        public int JobKey
        {
            get { return fromNullableInt(jobKey.Value); }
            set { jobKey.Value = toNullableInt(value); }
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
