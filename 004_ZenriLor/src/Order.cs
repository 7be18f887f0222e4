using System.Data.SQLite;
using ZenriLor;

namespace ZenriLor.Schema
{
    /// <summary>
    /// Typed view of one row of the Orders table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class Order : PicSureDatabaseRow
    {
        SQLiteParameter orderKey, orderBatchKey, photoKey, customerKey, packages;

        internal Order() : base(PicSureDatabase.Orders)
        {
            int index = 0;
            orderKey = GetFieldReference("OrderKey", index++);
            orderBatchKey = GetFieldReference("OrderBatchKey", index++);
            photoKey = GetFieldReference("PhotoKey", index++);
            customerKey = GetFieldReference("CustomerKey", index++);
            packages = GetFieldReference("Packages", index++);
            GetFieldReference(null, index);
        }

        internal Order(int orderKey) : this()
        {
            this.orderKey.Value = orderKey;
        }

        public int OrderKey
        {
            get { return fromNullableInt(orderKey.Value); }
            set { orderKey.Value = toNullableInt(value); }
        }

        public int OrderBatchKey
        {
            get { return fromNullableInt(orderBatchKey.Value); }
            set { orderBatchKey.Value = toNullableInt(value); }
        }

        public int PhotoKey
        {
            get { return fromNullableInt(photoKey.Value); }
            set { photoKey.Value = toNullableInt(value); }
        }

        public int CustomerKey
        {
            get { return fromNullableInt(customerKey.Value); }
            set { customerKey.Value = toNullableInt(value); }
        }

        /// <summary>
        /// The order's package codes, separated by commas, each after the number ordered when more than one: "2A,B".
        /// </summary>
        public string Packages
        {
            get { return (string)packages.Value; }
            set { packages.Value = value; }
        }
    }
}
