/*
 * Row proxy for the Contacts table. Each column is held as an SQLiteParameter returned by the base
 * class's GetFieldReference for the column's name and position. The properties read and write each
 * parameter's Value directly, so a property change is stored in the parameter object itself.
 */
using System.Data.SQLite;

namespace ZenriLor
{
	//	Proxies for database row objects

	internal class Contact : PicSureDatabaseRow
	{
		private SQLiteParameter contactKey;
		private SQLiteParameter name;
		private SQLiteParameter nickName;
		private SQLiteParameter role;
		private SQLiteParameter address1;
		private SQLiteParameter address2;
		private SQLiteParameter city;
		private SQLiteParameter state;
		private SQLiteParameter zip;
		private SQLiteParameter officePhone;
		private SQLiteParameter cellPhone;
		private SQLiteParameter email;

		internal Contact() : base(global::ZenriLor.PicSureDatabase.Contacts)
		{
			// Positions are given in call order from 0, so reordering these lines changes each
			// column's index: ContactKey is 0 and Email is 11.
			int fieldNo = 0;
			contactKey = GetFieldReference("ContactKey", fieldNo++);
			name = GetFieldReference("Name", fieldNo++);
			nickName = GetFieldReference("NickName", fieldNo++);
			role = GetFieldReference("Role", fieldNo++);
			address1 = GetFieldReference("Address1", fieldNo++);
			address2 = GetFieldReference("Address2", fieldNo++);
			city = GetFieldReference("City", fieldNo++);
			state = GetFieldReference("State", fieldNo++);
			zip = GetFieldReference("Zip", fieldNo++);
			officePhone = GetFieldReference("OfficePhone", fieldNo++);
			cellPhone = GetFieldReference("CellPhone", fieldNo++);
			email = GetFieldReference("Email", fieldNo++);
			// The last call passes null with position 12, one past Email, and its result is not
			// kept.
			GetFieldReference(null, fieldNo);
		}

		internal Contact(int contactKey) : this()
		{
			// Only the key parameter is set here; the other columns keep the state the
			// parameterless constructor left them in.
			this.contactKey.Value = contactKey;
		}

		public int ContactKey {
			// The key goes through fromNullableInt and toNullableInt. The string properties cast
			// Value directly: a null value reads back as null, while a non-string value throws
			// InvalidCastException.
			get { return fromNullableInt(contactKey.Value); }
			set { contactKey.Value = toNullableInt(value); }
		}

		public string Name {
			get { return (string)name.Value; }
			set { name.Value = value; }
		}

		public string NickName {
			get { return (string)nickName.Value; }
			set { nickName.Value = value; }
		}

		public string Role {
			get { return (string)role.Value; }
			set { role.Value = value; }
		}

		public string Address1 {
			get { return (string)address1.Value; }
			set { address1.Value = value; }
		}

		public string Address2 {
			get { return (string)address2.Value; }
			set { address2.Value = value; }
		}

		public string City {
			get { return (string)city.Value; }
			set { city.Value = value; }
		}

		public string State {
			get { return (string)state.Value; }
			set { state.Value = value; }
		}

		public string Zip {
			get { return (string)zip.Value; }
			set { zip.Value = value; }
		}

		public string OfficePhone {
			get { return (string)officePhone.Value; }
			set { officePhone.Value = value; }
		}

		public string CellPhone {
			get { return (string)cellPhone.Value; }
			set { cellPhone.Value = value; }
		}

		public string Email {
			get { return (string)email.Value; }
			set { email.Value = value; }
		}
	}
}
