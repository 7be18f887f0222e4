using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the Orders table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class Order : PicSureDatabaseRow
    {
        SQLiteParameter orderKey, orderBatchKey, photoKey, customerKey;

        internal Order() : base(PicSureDatabase.Orders)
        {
            int index = 0;
            orderKey = GetFieldReference("OrderKey", index++);
            orderBatchKey = GetFieldReference("OrderBatchKey", index++);
            photoKey = GetFieldReference("PhotoKey", index++);
            customerKey = GetFieldReference("CustomerKey", index++);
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
    }
}
