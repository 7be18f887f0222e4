/*
 * Maps one row of the billing entries table onto four SQLite parameters, one per column. Each
 * typed property reads or writes its parameter's Value directly, so setting a property changes the
 * value the parameter holds.
 */
namespace ZenriLor
{
	class BillingEntry : VelsaViaDatabaseRow
	{
		private System.Data.SQLite.SQLiteParameter billingEntryKey;
		private System.Data.SQLite.SQLiteParameter cardPicServerId;
		private System.Data.SQLite.SQLiteParameter last4;
		private System.Data.SQLite.SQLiteParameter defaultCard;


		public BillingEntry( )
		: base(VelsaViaDatabase.BillingEntries)
		{
			// Each field gets the next index in call order, 0 to 3. The closing call passes null
			// with index 4, after the four named fields.
			int iRef = 0;
			billingEntryKey = GetFieldReference("BillingEntryKey", iRef++);
			cardPicServerId = GetFieldReference("CardPicServerId", iRef++);
			last4 = GetFieldReference("Last4", iRef++);
			defaultCard = GetFieldReference("DefaultCard", iRef++);
			GetFieldReference(null, iRef);
		}

		/// <summary>
		/// This chains to the parameterless constructor first, so the four parameters exist before
		/// the key is stored.
		/// </summary>
		internal BillingEntry( int billingEntryKey )
		: this( )
		{
			this.billingEntryKey.Value = billingEntryKey;
		}

		public int BillingEntryKey
		{
			get { return fromNullableInt( billingEntryKey.Value ); }
			set { billingEntryKey.Value = toNullableInt( value ); }
		}

		public int CardPicServerId
		{
			get { return fromNullableInt( cardPicServerId.Value ); }
			set { cardPicServerId.Value = toNullableInt( value ); }
		}

		public string Last4
		{
			get { return ( string ) last4.Value; }
			set { last4.Value = value; }
		}

		public string DefaultCard
		{
			get { return ( string ) defaultCard.Value; }
			set { defaultCard.Value = value; }
		}
	}
}
