/*
 * Maps one row of VelsaViaDatabase.ConfigSettings onto nineteen SQLiteParameter fields. The
 * parameterless constructor gets each field from the base class by column name and a running
 * position. Each property then reads or writes that parameter's Value. Integer columns pass
 * through the base helpers fromNullableInt and toNullableInt, while text columns are cast or
 * assigned as they are. The keyed constructor runs the parameterless one first and then sets only
 * the key.
 */
using System;
using System.Data.SQLite;

namespace ZenriLor
{
    class ConfigSetting : VelsaViaDatabaseRow
    {
        /// <summary>
        /// These declarations are not in column order: officeGUID comes first here but gets
        /// position 1. Positions depend only on the order of the GetFieldReference calls in the
        /// constructor.
        /// </summary>
        SQLiteParameter officeGUID, officeVer, configSettingKey, ccPrintDefault, stPrintDefault, orPrintDefault;
        SQLiteParameter reg_FirstName, reg_LastName, reg_Address1, reg_Address2, reg_Apt, reg_City, reg_State, reg_Zip, reg_Email, reg_Telephone, reg_VelsaViaAccId;
        SQLiteParameter cameraCardSortDefault, cameraCardNewPageDefault;

        /// <summary>
        /// Reordering or adding a line below shifts every later position. Currently
        /// ConfigSettingKey is 0, OfficeGUID 1, Reg_FirstName 6, Reg_VelsaViaAccId 16 and
        /// CameraCardNewPageDefault 18.
        /// </summary>
        public ConfigSetting() : base(VelsaViaDatabase.ConfigSettings)
        {
            int index = 0;
            configSettingKey = GetFieldReference("ConfigSettingKey", index++);
            officeGUID = GetFieldReference("OfficeGUID", index++);
            officeVer = GetFieldReference("OfficeVer", index++);
            ccPrintDefault = GetFieldReference("CCPrintDefault", index++);
            stPrintDefault = GetFieldReference("STPrintDefault", index++);
            orPrintDefault = GetFieldReference("ORPrintDefault", index++);
            reg_FirstName = GetFieldReference("Reg_FirstName", index++);
            reg_LastName = GetFieldReference("Reg_LastName", index++);
            reg_Address1 = GetFieldReference("Reg_Address1", index++);
            reg_Address2 = GetFieldReference("Reg_Address2", index++);
            reg_Apt = GetFieldReference("Reg_Apt", index++);
            reg_City = GetFieldReference("Reg_City", index++);
            reg_State = GetFieldReference("Reg_State", index++);
            reg_Zip = GetFieldReference("Reg_Zip", index++);
            reg_Email = GetFieldReference("Reg_Email", index++);
            reg_Telephone = GetFieldReference("Reg_Telephone", index++);
            reg_VelsaViaAccId = GetFieldReference("Reg_VelsaViaAccId", index++);
            cameraCardSortDefault = GetFieldReference("CameraCardSortDefault", index++);
            cameraCardNewPageDefault = GetFieldReference("CameraCardNewPageDefault", index++);
            // After the last column, one more call is made with a null name at position 19, and
            // its result is not kept.
            GetFieldReference(null, index);
        }

        /// <summary>
        /// this() must run first so that this.configSettingKey exists. Only the key is set; every
        /// other Value is left as the parameterless constructor made it.
        /// </summary>
        internal ConfigSetting(int configSettingKey) : this()
        {
            this.configSettingKey.Value = configSettingKey;
        }

        public int ConfigSettingKey
        {
            get { return fromNullableInt(configSettingKey.Value); }
            set { configSettingKey.Value = toNullableInt(value); }
        }

        /// <summary>
        /// The (String) cast returns null when Value is null. It throws InvalidCastException if
        /// Value holds anything other than a string. The same holds for every other text property
        /// here.
        /// </summary>
        public string CCPrintDefault
        {
            get { return (String)ccPrintDefault.Value; }
            set { ccPrintDefault.Value = value; }
        }

        public string STPrintDefault
        {
            get { return (String)stPrintDefault.Value; }
            set { stPrintDefault.Value = value; }
        }
        public string ORPrintDefault
        {
            get { return (String)orPrintDefault.Value; }
            set { orPrintDefault.Value = value; }
        }

        public string Reg_FirstName
        {
            get { return (String)reg_FirstName.Value; }
            set { reg_FirstName.Value = value; }
        }

        public string Reg_LastName
        {
            get { return (String)reg_LastName.Value; }
            set { reg_LastName.Value = value; }
        }

        public string Reg_Address1
        {
            get { return (String)reg_Address1.Value; }
            set { reg_Address1.Value = value; }
        }

        public string Reg_Address2
        {
            get { return (String)reg_Address2.Value; }
            set { reg_Address2.Value = value; }
        }

        public string Reg_Apt
        {
            get { return (String)reg_Apt.Value; }
            set { reg_Apt.Value = value; }
        }

        public string Reg_City
        {
            get { return (String)reg_City.Value; }
            set { reg_City.Value = value; }
        }

        public string Reg_State
        {
            get { return (String)reg_State.Value; }
            set { reg_State.Value = value; }
        }

        public string Reg_Zip
        {
            get { return (String)reg_Zip.Value; }
            set { reg_Zip.Value = value; }
        }

        public string Reg_Email
        {
            get { return (String)reg_Email.Value; }
            set { reg_Email.Value = value; }
        }

        public string Reg_Telephone
        {
            get { return (String)reg_Telephone.Value; }
            set { reg_Telephone.Value = value; }
        }

        /// <summary>
        /// This is the only integer column besides the key, so it goes through the same nullable
        /// helpers as ConfigSettingKey rather than a direct cast.
        /// </summary>
        public int Reg_VelsaViaAccId
        {
            get { return fromNullableInt(reg_VelsaViaAccId.Value); }
            set { reg_VelsaViaAccId.Value = toNullableInt(value); }
        }

        /// <summary>
        /// The GUID is held as plain text, so nothing here checks its format.
        /// </summary>
        public string OfficeGUID
        {
            get { return (String)officeGUID.Value; }
            set { officeGUID.Value = value; }
        }

        public string OfficeVer
        {
            get { return (String)officeVer.Value; }
            set { officeVer.Value = value; }
        }

        /// <summary>
        /// The two camera card defaults take the last column positions, 17 and 18, and are text
        /// like the print defaults.
        /// </summary>
        public string CameraCardSortDefault
        {
            get { return (String)cameraCardSortDefault.Value; }
            set { cameraCardSortDefault.Value = value; }
        }

        public string CameraCardNewPageDefault
        {
            get { return (String)cameraCardNewPageDefault.Value; }
            set { cameraCardNewPageDefault.Value = value; }
        }
    }
}
