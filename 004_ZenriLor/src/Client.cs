/*
 * Maps one row of VelsaViaDatabase.Clients onto four SQLiteParameter fields that the constructor
 * gets from the base class by column name and position. Each property reads or writes the matching
 * parameter's Value, so the parameters hold the row's current values.
 */
using System;
using System.Data.SQLite;

namespace ZenriLor
{
    class Client : VelsaViaDatabaseRow
    {
        SQLiteParameter clientKey, name, adminContactKey, billingContactKey;

        internal Client() : base(VelsaViaDatabase.Clients)
        {
            // Positions come from call order: ClientKey 0, Name 1, AdminContactKey 2,
            // BillingContactKey 3.
            int index = 0;
            clientKey = GetFieldReference("ClientKey", index++);
            name = GetFieldReference("Name", index++);
            adminContactKey = GetFieldReference("AdminContactKey", index++);
            billingContactKey = GetFieldReference("BillingContactKey", index++);
            // One more call with a null name is made at position 4, right after the last column,
            // and its result is not kept.
            GetFieldReference(null, index);
        }

        /// <summary>
        /// Chaining to this() creates the parameters first; otherwise clientKey would still be null
        /// here.
        /// </summary>
        internal Client(int clientKey) : this()
        {
            this.clientKey.Value = clientKey;
        }

        public int ClientKey
        {
            get { return fromNullableInt(clientKey.Value); }
            set { clientKey.Value = toNullableInt(value); }
        }

        public string Name
        {
            get { return (String)name.Value; }
            set { name.Value = value; }
        }

        public int AdminContactKey
        {
            get { return fromNullableInt(adminContactKey.Value); }
            set { adminContactKey.Value = toNullableInt(value); }
        }

        public int BillingContactKey
        {
            get { return fromNullableInt(billingContactKey.Value); }
            set { billingContactKey.Value = toNullableInt(value); }
        }
    }
}
