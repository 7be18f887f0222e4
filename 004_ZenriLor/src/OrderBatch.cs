using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the OrderBatches table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class OrderBatch : PicSureDatabaseRow
    {
        SQLiteParameter orderBatchKey, jobKey, batchNumber, numPhotoOrders;

        internal OrderBatch() : base(PicSureDatabase.OrderBatches)
        {
            int index = 0;
            orderBatchKey = GetFieldReference("OrderBatchKey", index++);
            jobKey = GetFieldReference("JobKey", index++);
            batchNumber = GetFieldReference("BatchNumber", index++);
            numPhotoOrders = GetFieldReference("NumPhotoOrders", index++);
            GetFieldReference(null, index);
        }

        internal OrderBatch(int orderBatchKey) : this()
        {
            this.orderBatchKey.Value = orderBatchKey;
        }

        public int OrderBatchKey
        {
            get { return fromNullableInt(orderBatchKey.Value); }
            set { orderBatchKey.Value = toNullableInt(value); }
        }

        public int JobKey
        {
            get { return fromNullableInt(jobKey.Value); }
            set { jobKey.Value = toNullableInt(value); }
        }

        public int BatchNumber
        {
            get { return fromNullableInt(batchNumber.Value); }
            set { batchNumber.Value = toNullableInt(value); }
        }

        public int NumPhotoOrders
        {
            get { return fromNullableInt(numPhotoOrders.Value); }
            set { numPhotoOrders.Value = toNullableInt(value); }
        }
    }
}
