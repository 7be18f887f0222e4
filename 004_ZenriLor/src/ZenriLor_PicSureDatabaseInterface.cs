namespace ZenriLor {
  using System; // For Parameter class and PadLeft extension
  using System.Collections.Generic; // For List
  using System.Data; // For DataTable
  using System.Data.SQLite;
  using System.Linq; // For Count extension
  using System.Net.Http;

  internal class PicSureDatabaseTable {
    internal readonly string TableName;
    internal readonly bool IsAutoKeyedTable;
    internal readonly string[] ColumnNames;
    internal readonly DbType[] ColumnTypes;

    internal SQLiteCommand SelectCommand;
    internal SQLiteCommand InsertCommand;
    internal SQLiteCommand UpdateCommand;
    internal SQLiteCommand DeleteCommand;
    SQLiteParameterCollection insertParameters, updateParameters, deleteParameters;

    internal PicSureDatabaseTable(string tableName, bool autoKeyedTable) {
      TableName = tableName;
      IsAutoKeyedTable = autoKeyedTable;

      DataSet ds = new DataSet("Temp Data Set");
      bool closeConnection = PicSureDatabase.Connection.State == ConnectionState.Closed;
      if (closeConnection) PicSureDatabase.Connection.Open();

      if (tableName == null || tableName == "") throw new ApplicationException("Cannot open table. Table name not specified");
      int n = tableName.Length;
      string keyName = tableName;

      // Convert plural to singular ("Customers" to "Customer", "Invoices" to "Invoice", and "Batches" to "Batch"
      if (keyName.Substring(n - 3) == "New") { keyName = keyName.Substring(0, n - 3); n -= 3; }
      // Singular form is built from the tail of the name: "Batches" drops "es" to give "Batch",
      // "Categories" gives "Category", and any other trailing 's' is just dropped. A name that
      // matches none of these is used as it stands.
      if (keyName[n - 1] == 's'){ 
        if    (keyName.Substring(n - 3) == "ies") keyName = keyName.Substring(0, n - 3) + "y";
        else if (keyName.Substring(n - 4) == "ches") keyName = keyName.Substring(0, n - 2);
        else if (keyName.Substring(n - 3) == "xes") keyName = keyName.Substring(0, n - 2);
        else keyName = keyName.Substring(0, n - 1);
      }
      keyName  +="Key"; // Table[Customers], Primary Key [CustomerKey]

      // This command doesn't retrieve anything. It gets us the schema.
      SelectCommand = (SQLiteCommand)PicSureDatabase.Factory.CreateCommand();
      // Key -1 matches no row in practice, so this query yields only the column layout that
      // FillSchema needs.
      SelectCommand.CommandText = "select * from " + tableName + " where " + keyName + " = -1";
      SelectCommand.Connection = PicSureDatabase.Connection;

      SQLiteDataAdapter da = (SQLiteDataAdapter)PicSureDatabase.Factory.CreateDataAdapter();
      da.SelectCommand = SelectCommand;
      // FillSchema fills the temporary data set with columns only; their order here fixes the
      // order of ColumnNames, ColumnTypes and every row's Fields.
      DataTable schema = da.FillSchema(ds, SchemaType.Source, tableName)[0];

      // Define standard commands
      string insertCommandText = string.Format("INSERT INTO {0} (", TableName);
      string selectCommandText = string.Format("SELECT * FROM {0}", TableName);
      string updateCommandText = string.Format("UPDATE {0} SET ", TableName);
      string deleteCommandText = string.Format("DELETE FROM {0}", TableName);

      // Variables used while building command text
      string sep = null, whereClause = null, comma = null, valuesText = ") VALUES (", columnName, par;

      // Select and Insert are nearly the same, except that in Insert, Key column is not specified. We use
      // InsertCommand.Add(par) for Key anyway. In SQLite, if auto key is used, value 1st field in Fields is overwritten
      // anyway. But if the field is not auto-numbered, value will be used.
      SelectCommand = new SQLiteCommand(PicSureDatabase.Connection);
      // The commands built from the schema replace the temporary select command, which was only
      // needed for reading the layout.
      InsertCommand = new SQLiteCommand(PicSureDatabase.Connection);
      UpdateCommand = new SQLiteCommand(PicSureDatabase.Connection);
      DeleteCommand = new SQLiteCommand(PicSureDatabase.Connection);

      // First pass gets all columns for Insert, Update and Select Commands
      int i = 0;
      ColumnNames = new string[schema.Columns.Count];
      ColumnTypes = new DbType[schema.Columns.Count];

      foreach(DataColumn c in schema.Columns) {
        this.ColumnNames[i] = c.ColumnName;

        // Do everything for Insert and Update commands, leave Delete and Select commands until we find Primary Key column.
        // For "Insert" command, we're going to add all the columns, including primary key, which equals 1 value for
        // auto-numbered SQLITE tables, or last value plus 1 for non-auto-numbered columns. This will have to be taken
        // care of by the caller of Insert. The caller, however, won't know this until after Insert is called. Therefor, we
        // define the first parameter to be the primary key (CustomerKey for instance), and assume it's an out parameter.

        par = "@" + c.ColumnName;
        columnName = c.ColumnName + " = " + par; // Used in Update Method

        // Set up map between managed data types and database data types.
        DbType dbType = convertType(c.DataType);
        // Any column whose name ends in "Time" is bound as Int64 whatever its declared type, so
        // such values are stored as integers.
        if (c.ColumnName.Length >= 4 && c.ColumnName.Substring(c.ColumnName.Length - 4) == "Time") dbType = DbType.Int64;
        this.ColumnTypes[i] = dbType;

        // The key column goes into Insert, Select, Update and Delete, but never into the Update
        // SET list; it only appears in the WHERE clause.
        if (c.ColumnName == keyName) {   // Include code adding to SelectCommand and DeleteCommand right here
          whereClause = " WHERE (" + columnName + ")";
          SelectCommand.Parameters.Add(par, dbType);   // Set up select command with db types
          UpdateCommand.Parameters.Add(par, dbType);   // Set up update command with db types
          DeleteCommand.Parameters.Add(par, dbType);   // Set up delete command with db types

          // Add key column name to insertCommandText and parameter to the values list 
          insertCommandText = insertCommandText + sep + c.ColumnName;
          valuesText = valuesText + sep + par;
          sep = ", "; // Comma after first value in column names

          // We add this column to Insert anyway because it will be the first column, with whatever value it has.
          InsertCommand.Parameters.Add(par, dbType);    // Set up insert command with db types
        }
        else {
          // Add column name to insertCommandText and parameter to the values list 
          insertCommandText = insertCommandText + sep + c.ColumnName;
          valuesText = valuesText + sep + par;
          sep = ", "; // Comma after first value in column names

          updateCommandText = updateCommandText + comma + columnName;
          comma = ", "; // Comma after first column update.
          InsertCommand.Parameters.Add(par, dbType); // Set up insert command with db types
          UpdateCommand.Parameters.Add(par, dbType); // Set up update command with db types
        }

        i++; // Move to the next column
      } // foreach column

      // Tables without a column named after the derived key (for example "CustomerKey") cannot be
      // opened, because Select, Update and Delete all need that WHERE clause.
      if (whereClause == null) throw new ApplicationException("Cannot open misformed table \"" + tableName + "\nPrimary key " + keyName + " not found.");

      insertCommandText = insertCommandText + valuesText + ")";
      // For auto-keyed tables the insert also returns the new rowid, which the Insert methods read
      // through ExecuteScalar.
      if (IsAutoKeyedTable) insertCommandText = insertCommandText + "; select last_insert_rowid()";
      selectCommandText = selectCommandText + whereClause;
      updateCommandText = updateCommandText + whereClause;
      deleteCommandText = deleteCommandText + whereClause;

      this.InsertCommand.CommandText = insertCommandText;
      this.SelectCommand.CommandText = selectCommandText;
      this.UpdateCommand.CommandText = updateCommandText;
      this.DeleteCommand.CommandText = deleteCommandText;
      // The connection is closed again only if it was closed on entry, so a caller's open
      // connection stays as it was.
      if (closeConnection) PicSureDatabase.Connection.Close();
    }  // PicSureTable constructor
      
    /// <summary>
    /// Converts the database type from a managed SQLite type (Type) to the unmanaged generic ADO type DbType.
    /// NOTE: We are currently supporting Int32, Int64 and String types only. We don't support Single, Double,
    /// Decimal or DateTime. This table converts .NET Framework types (.NET Framework class library types, as defined in
    /// the C Sharp data specifications) to SQLite generic types.
    /// </summary>
    /// <param name="type"> .NET Framework C Sharp database type.</param>
    /// <returns>Converted type in generic ADO DbType.</returns>
    private DbType convertType(Type type) {
      // Only Int32, Int64 and String columns are supported; any other column type makes the table
      // constructor throw.
      if (type == typeof(System.Int32)) return DbType.Int32;
      else if (type == typeof(System.Int64)) return DbType.Int64;
      else if (type == typeof(System.String)) return DbType.String;
      else throw new ApplicationException("Unexpected database data type " + type?.ToString());
    }

    /// <summary>
    /// Inserts a new PicSureDatabase row into the database. The key value of the new row is returned from
    /// this method, and is set in the PicSureDatabaseRow instance.
    /// </summary>
    /// <param name="databaseRow">
    /// Supplies Row currently contained in in Parameter instances. The row doesn't have to be populated before calling
    /// this method; it may contain default values.
    /// </param>
    /// <returns>The primary key of the inserted row.</returns>
    internal int Insert(PicSureDatabaseRow databaseRow) {

      // Don't worry that PicSureTable.Insert uses InsertCommand while Update and Delete use UpdateCommand and DeleteCommand.
      // InsertCommand variable accesses the InsertCommand column names (Parameters) and is thereby essential (even though a bit confusing).

      InsertCommand.Parameters.Clear();    // Make sure any previous parameters are cleared
      // Row fields replace the command's parameters on every call, so the values of the row being
      // inserted are the ones bound.
      InsertCommand.Parameters.AddRange(databaseRow.Fields.Cast<SQLiteParameter>().ToArray());
      // ExecuteScalar returns an Int64 rowid for auto-keyed tables, which is unboxed as long first
      // and then narrowed to int; the other tables hold their key in the first field already.
      object newKey = InsertCommand.ExecuteScalar(); // Insert new row and get new row primary key.
      int key = IsAutoKeyedTable ? (int)(long)newKey : (int)databaseRow.Fields[0].Value;
      // The assigned key is written back into the first field, so the row can be updated or
      // deleted right away.
      databaseRow.Fields[0].Value = key;  // Always set CustomerKey value, no matter what it is on entry
      return key;
    }

    /// <summary>
    /// Updates the database row corresponding to the supplied row.
    /// </summary>
    /// <param name="databaseRow">Row whose fields are written to the database.</param>
    /// <returns>True if exactly one row was updated.</returns>
    internal bool Update(PicSureDatabaseRow databaseRow){
      UpdateCommand.Parameters.Clear();    // Make sure any previous parameters are cleared
      UpdateCommand.Parameters.AddRange(databaseRow.Fields.Cast<SQLiteParameter>().ToArray());
      int retVal = UpdateCommand.ExecuteNonQuery();
      return retVal == 1;
    }

    internal bool Delete(PicSureDatabaseRow databaseRow) {
      DeleteCommand.Parameters.Clear();
      // Only the key field is bound, because the delete statement refers to nothing else.
      DeleteCommand.Parameters.Add(databaseRow.Fields[0]);
      int retVal = DeleteCommand.ExecuteNonQuery();
      return retVal == 1;
    }
  }

  /// <summary>
  /// All instance methods in this class are the basic CRUD methods Create, Read, Update, Delete. They allow us to
  /// open (read from disk), save (insert after create or update after read from disk) or delete rows from the
  /// PicSureDatabase.
  /// </summary>
  internal abstract class PicSureDatabaseRow {

    // Define fields
    internal readonly PicSureDatabaseTable Table;
    internal readonly SQLiteParameterCollection Fields;

    internal PicSureDatabaseRow(PicSureDatabaseTable databaseTable) {

      // We need to set up Table in the Constructor
      Table = databaseTable;

      // Fields is taken from the parameter collection of a temporary command
      SQLiteCommand command = new SQLiteCommand();
      // Fields uses a command's parameter collection so it can be handed straight to the table
      // commands with AddRange.
      Fields = command.Parameters;
      command = null; // Our Command instance is no longer needed. We have the parameters already.

      // Set up fields in the order of the table's columns.
      int i = 0;
      foreach (string s in this.Table.ColumnNames) {
        // Each parameter is named "@" plus the column name and carries the column as its source
        // column, in schema order; GetFieldReference depends on this order.
        Fields.Add("@" + s, Table.ColumnTypes[i++], 0, s);
      }
    }

    /// <summary>
    /// Gets a reference to a specified parameter in Fields, and in addition checks to make sure that the field is in
    /// the right position.
    /// </summary>
    /// <param name="fieldName">Name of the field to retrieve. Must equal the parameter name without the leading @</param>
    /// <param name="fieldIndex">Offset from beginning of Fields to locate this field</param>
    /// <returns>The specified parameter in the Fields parameter collection</returns>
    protected SQLiteParameter GetFieldReference(string fieldName, int fieldIndex) {
      if (fieldName == null) {
        if (fieldIndex == Fields.Count) return null;
      }
      else {
        // The leading "@" is stripped before comparing, so "@Name" matches the field name "Name".
        if (fieldIndex < Fields.Count && Fields[fieldIndex].ParameterName.Substring(1) == fieldName)
          return Fields[fieldIndex];
      }
      throw new ApplicationException("PicSure software out of synch with PicSureDatabase schema for table " + Table.TableName);
    }

    /// <summary>
    /// Indicates whether the Fields are empty (other than the key field).
    /// </summary>
    /// <returns>True if all fields other than the key are null or empty strings.</returns>
    internal bool IsEmpty() {
      // Index 0 is the key and is skipped, so a row holding only a key still counts as empty.
      for (int i = 1; i < Fields.Count; i++) {
        SQLiteParameter field = Fields[i];
        if (field.Value != null) {
          // Any non-null integer, including 0, makes the row non-empty; only null and "" count as
          // empty strings.
          if (field.DbType != DbType.String) return false;
          if ((string)field.Value != String.Empty) return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Indicates whether the row corresponding to the parameter is identical to "this" row.
    /// </summary>
    /// <param name="row">A PicSureDatabaseRow to compare to this PicSureDatabaseRow</param>
    /// <returns>True if the rows are identical</returns>
    internal bool IsIdenticalTo(PicSureDatabaseRow row) {
      if (row.GetType() != this.GetType()) return false;
      for (int i = 0; i < Fields.Count; i++) {
        SQLiteParameter f1 = Fields[i];
        SQLiteParameter f2 = row.Fields[i];

        if (f1.DbType != f2.DbType) return false; // Should be same exact type 
        // A null on one side only falls through to the switch, where it is compared as a nullable
        // number or a string and counts as different.
        if (f1.Value == null && f2.Value == null) continue; // They're both null, so we're done if they're identical.

        switch (f1.DbType) {
          case DbType.Int32:
          case DbType.Int64:
            // Awful, but needed. SQLite often returns Int64 where original inserted values were Int32.
            long? n1 = (f1.Value is int) ? (int?)f1.Value : (long?)f1.Value;
            long? n2 = (f2.Value is int) ? (int?)f2.Value : (long?)f2.Value;
            if (n1 != n2) return false;
            break;
          case DbType.String:
            if ((string)f1.Value != (string)f2.Value) return false;
            break;
          default:
            throw new ApplicationException("Unexpected database value type.");
        } // switch
      } // for
      return true;
    }

    /// <summary>
    /// Sets the Value property to null for all Fields except the first, which is the identity field.
    /// </summary>
    internal void Clear() {
      // The key field is kept, so a cleared row still refers to the same database row.
      for (int i = 1; i < Fields.Count; i++) Fields[i].Value = null;
    }

    /// <summary>
    /// Copies values of all fields (including primary key field) this row to the supplied row.
    /// </summary>
    /// <param name="row">Row to which values will update</param>
    internal void CopyTo(PicSureDatabaseRow row) {
      for (int i = 0; i < Fields.Count; i++) {
        row.Fields[i].Value = Fields[i].Value;
      }
    }

    /// <summary>
    /// Fills all Fields in PicSureDatabase row from the SQLiteDataReader field values, starting at the
    /// reader's first field.
    /// </summary>
    /// <param name="reader">Data reader positioned on the row to retrieve.</param>
    internal void FillFromReader(SQLiteDataReader reader) { int i = 0; FillFromReader(reader,ref i); }

    /// <summary>
    /// Fills all Fields in PicSureDatabase row from the SQLiteDataReader field values.
    /// </summary>
    /// <param name="fieldNum">0-based number of field in data reader from which to retrieve data. Always pass 0 as default.</param>
    internal void FillFromReader(SQLiteDataReader reader, ref int fieldNum) {
      foreach (SQLiteParameter field in Fields) {
        switch (field.DbType) {
          case DbType.Int32:
            if (reader.IsDBNull(fieldNum)) field.Value = null;
            else field.Value = reader.GetInt32(fieldNum);
            break;
          case DbType.Int64:
            if (reader.IsDBNull(fieldNum)) field.Value = null;
            else field.Value = reader.GetInt64(fieldNum);
            break;
          case DbType.String:
            // Strings are taken with GetValue, so whatever type SQLite returns for the column is
            // stored without conversion.
            field.Value = reader.IsDBNull(fieldNum) ? null : reader.GetValue(fieldNum);
            break;
          default:
            throw new ApplicationException("Unexpected data type " + field.DbType.ToString() + " for field "
              + Table.ColumnNames[fieldNum] + " in table " + Table.TableName + ".");
        }
        // fieldNum is passed by reference and moves past this row's columns, so one reader row can
        // fill several rows in sequence.
        fieldNum++;
      }
    }  
    
    /// <summary>
    /// Creates a new row in the chosen database table based on the fields in the row.
    /// </summary>
    /// <returns>
    /// The int primary key (first column) corresponding to the inserted database row. For auto-keyed tables this is the
    /// key assigned by the database, which is also stored in the first field.
    /// </returns>
    internal int Insert() {
      Table.InsertCommand.Parameters.Clear();
      Table.InsertCommand.Parameters.AddRange(Fields.Cast<SQLiteParameter>().ToArray());
      object obj = Table.InsertCommand.ExecuteScalar(); // Insert new row and get new row primary key.
      int key;
      if (Table.IsAutoKeyedTable) {
        // Auto-keyed tables return the new rowid; other tables must already hold their key in the
        // first field, and a null key makes the cast throw.
        key = (int)(long)obj;
        Fields[0].Value = key;  // Always set primary key value, no matter what it is on entry
      }
      else key = (int)Fields[0].Value;
      return key;
    }

    /// <summary>
    /// Reads a row into "this" row of the chosen table (based on the key value, which must be set in the collection) , and
    /// updates the fields with the retrieved values.
    /// </summary>
    /// <returns>
    /// Returns true if the row exists, or false if it doesn't. When found, sets all fields to their retrieved values.
    /// </returns>
    internal bool Get() {

      // Close any reader still open on the shared connection
      if (PicSureDatabase.Reader!=null &&!PicSureDatabase.Reader.IsClosed) PicSureDatabase.Reader.Close();

      Table.SelectCommand.Parameters.Clear();
      Table.SelectCommand.Parameters.Add(Fields[0]);

      PicSureDatabase.Reader = Table.SelectCommand.ExecuteReader();
      bool retVal = PicSureDatabase.Reader.Read();
      if (retVal) FillFromReader(PicSureDatabase.Reader);
      // The reader is closed once the row is read so later commands on the shared connection can
      // run.
      PicSureDatabase.Reader.Close();
      return retVal;
    }

    /// <summary>
    /// Sets the key value to "rowKey", reads that row of the chosen table into "this" row, and
    /// updates the fields with the retrieved values.
    /// </summary>
    /// <returns>
    /// Returns true if the row exists, or false if it doesn't. When found, sets all fields to their retrieved values.
    /// </returns>
    internal bool Get(int rowKey) {
      Fields[0].Value = rowKey;
      return Get();
    }
    
    /// <summary>
    /// Updates a row in the chosen database table based on the fields in the row. The first column value in the
    /// row must match a value in the table, or updates fail.
    /// </summary>
    /// <returns>
    /// Returns true on success, or false if the row doesn't exist.
    /// </returns>
    internal bool Update() {
      Table.UpdateCommand.Parameters.Clear();
      Table.UpdateCommand.Parameters.AddRange(Fields.Cast<SQLiteParameter>().ToArray());
      int retVal = Table.UpdateCommand.ExecuteNonQuery();
      // A false result covers both a key with no row and any count other than one.
      return retVal == 1;
    }

    /// <summary>
    /// Deletes row in the chosen database table based only on the first (primary key) column value in the row.
    /// </summary>
    /// <returns>
    /// Returns true on success, or false if the row doesn't exist.
    /// </returns>
    internal bool Delete() {
      Table.DeleteCommand.Parameters.Clear();
      Table.DeleteCommand.Parameters.Add(Fields[0]);
      int retVal = Table.DeleteCommand.ExecuteNonQuery();
      return retVal == 1;
    }

    /// <summary>
    /// Converts a null or other potentially nullable amount to an int value.
    /// </summary>
    /// <param name="value">the possibly nullable int value</param>
    /// <returns>the int value represented by "value", or zero if "value" is null.</returns>
    protected int fromNullableInt(object value) { return value == null ? 0 : value is int ? (int)value : (int)(long)value; }

    /// <summary>
    /// Converts a non-null value into a potentially nullable int value
    /// </summary>
    /// <param name="value">an int value.</param>
    /// <returns>the int value, unless value==0, in which case null is returned.</returns>
    protected object toNullableInt(int value) { return value == 0 ? null : (object)value; }

    /// <summary>
    /// Converts a null or other potentially large amount to a long value
    /// </summary>
    /// <param name="value">the possibly nullable long value</param>
    /// <returns>the long value represented by "value", or zero if "value" is null.</returns>
    protected long fromNullableLong(object value) { return value == null ? 0 : value is int ? (int)value : (long)value; }

    /// <summary>
    /// Converts a non-null value into a potentially nullable long value
    /// </summary>
    /// <param name="value">a long value.</param>
    /// <returns>the long value, unless value==0, in which case null is returned.</returns>
    protected object toNullableLong(long value) { return value == 0 ? null : (object)value; }
  }
}
