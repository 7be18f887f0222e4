namespace ZenriLor {
  using System; // For Parameter class and PadLeft extension
  using System.Collections.Generic; // For List
  using System.Data; // For DataTable
  using System.Data.SQLite;
  using System.Linq; // For Count extension
  using System.Net.Http;


  /// <summary>
  /// <para>
  /// The Customer class is a PicSureDatabaseRow subclass, whose instances
  /// serve as containers for data about a specific Customer row from the PicSureDatabase.
  /// Conventions and prohibitions in the use of Customer instances:
  /// </para><para>
  /// * CustomerKey must uniquely identify the instance. This is the responsibility of
  ///   whatever routine in whatever class opens the customer.
  /// </para>
  /// </summary>
  internal class Customer : PicSureDatabaseRow {

    // Define the necessary Parameters
    SQLiteParameter customerKey, name, address1, address2, city, state, zip, telephone;    
    
    /// <summary>
    /// Initializes a new instance of the Customer class with all fields. This is the constructor to be
    /// used when creating a new Customer instance for subsequent Add. 
    /// </summary>
    internal Customer() : base(PicSureDatabase.Customers) {

      // Each field is fetched by name and by its column position, so any change to the table's
      // column order or names throws at construction instead of silently binding the wrong column.
      int i = 0;
      customerKey = GetFieldReference("CustomerKey",   i++);
      name        = GetFieldReference("Name"    ,      i++);
      address1    = GetFieldReference("Address1",      i++);
      address2    = GetFieldReference("Address2",      i++);
      city        = GetFieldReference("City"    ,      i++);
      state       = GetFieldReference("State"   ,      i++);
      zip         = GetFieldReference("Zip"     ,      i++);
      telephone   = GetFieldReference("Telephone" ,    i++);
      // A null name at index 8 checks that the table has no columns beyond the eight mapped here;
      // an extra column in the schema throws.
      GetFieldReference(null, i);
    }

    /// <summary>
    /// Initializes a new instance of the Customer class to use for get most recent values corresponding to CustomerKey.
    /// </summary>
    /// <param name="customerKey">
    /// Corresponds to CustomerKey column in data row, and is primary key
    /// for this data row.
    /// </param>
    internal Customer(int customerKey) : this() {
      // Only the key is set here; the other fields stay unset until Get reads the row.
      this.customerKey.Value = customerKey;
    }


    public int CustomerKey {
      // A null key reads as 0, so a row that has not been inserted yet reports CustomerKey 0.
      get { return fromNullableInt(customerKey.Value); }
      // Setting 0 stores null, so 0 and "no key" are the same value to callers.
      set { customerKey.Value = toNullableInt(value); }
    }

    public string Name {
      get { return (string)name.Value; }
      set { name.Value = value; }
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

    public string Telephone {
      get { return (string)telephone.Value; }
      set { telephone.Value = value; }
    }
  }
}
