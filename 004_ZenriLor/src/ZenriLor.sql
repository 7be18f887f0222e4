-- Schema of the office database $ZenriLor.db, created in the depository folder when none is there.
-- Key column: the table's singular name + "Key"; column order = the order of the row class's fields.
-- INT columns are Int32, INTEGER columns Int64, TEXT columns String.

CREATE TABLE Clients (
  ClientKey INTEGER PRIMARY KEY,
  Name TEXT,
  AdminContactKey INT,
  BillingContactKey INT
);
CREATE TABLE Contacts (
  ContactKey INTEGER PRIMARY KEY,
  Name TEXT,
  NickName TEXT,
  Role TEXT,
  Address1 TEXT,
  Address2 TEXT,
  City TEXT,
  State TEXT,
  Zip TEXT,
  OfficePhone TEXT,
  CellPhone TEXT,
  Email TEXT
);
CREATE TABLE Customers (
  CustomerKey INTEGER PRIMARY KEY,
  Name TEXT,
  Address1 TEXT,
  Address2 TEXT,
  City TEXT,
  State TEXT,
  Zip TEXT,
  Telephone TEXT
);
CREATE TABLE BillingEntries (
  BillingEntryKey INTEGER PRIMARY KEY,
  CardPicServerId INT,
  Last4 TEXT,
  DefaultCard TEXT
);
CREATE TABLE ConfigSettings (
  ConfigSettingKey INTEGER PRIMARY KEY,
  OfficeGUID TEXT,
  OfficeVer TEXT,
  CCPrintDefault TEXT,
  STPrintDefault TEXT,
  ORPrintDefault TEXT,
  Reg_FirstName TEXT,
  Reg_LastName TEXT,
  Reg_Address1 TEXT,
  Reg_Address2 TEXT,
  Reg_Apt TEXT,
  Reg_City TEXT,
  Reg_State TEXT,
  Reg_Zip TEXT,
  Reg_Email TEXT,
  Reg_Telephone TEXT,
  Reg_VelsaViaAccId INT,
  CameraCardSortDefault TEXT,
  CameraCardNewPageDefault TEXT
);
CREATE TABLE Jobs (
  JobKey INTEGER PRIMARY KEY,
  JobNumber TEXT,
  ClientKey INT,
  NumSubjLoaded INT,
  NumSubjMatched INT
);
CREATE TABLE Subjects (
  SubjectKey INTEGER PRIMARY KEY,
  JobNumber TEXT,
  SubjectId TEXT,
  LastName TEXT,
  FirstName TEXT,
  Grade TEXT,
  GroupName TEXT,
  PhotoStatus INT,
  PhotoTime INTEGER,
  PhotoKey INT
);
CREATE TABLE Photos (
  PhotoKey INTEGER PRIMARY KEY,
  JobKey INT,
  SubjectKey INT,
  SubjectId TEXT,
  ContactName TEXT,
  PhotoTime INTEGER,
  Status INT,
  InternetCropDim TEXT,
  PortraitCropDim TEXT,
  YearBookCropDim TEXT
);
CREATE TABLE Orders (
  OrderKey INTEGER PRIMARY KEY,
  OrderBatchKey INT,
  PhotoKey INT,
  CustomerKey INT,
  Packages TEXT
);
CREATE TABLE OrderBatches (
  OrderBatchKey INTEGER PRIMARY KEY,
  JobKey INT,
  BatchNumber INT,
  NumPhotoOrders INT
);
CREATE TABLE JobPackages (
  JobPackageKey INTEGER PRIMARY KEY,
  JobKey INT,
  Code TEXT,
  Price INT,
  Description TEXT
);
CREATE TABLE PackageSets (
  PackageSetKey INTEGER PRIMARY KEY,
  Name TEXT,
  Description TEXT
);
CREATE TABLE Packages (
  PackageKey INTEGER PRIMARY KEY,
  PackageSetKey INT,
  Code TEXT,
  Price INT,
  Description TEXT
);
CREATE TABLE CapsureEntries (
  CapsureEntryKey INTEGER PRIMARY KEY,
  CapSureName TEXT,
  Guid TEXT,
  Tag TEXT,
  Version TEXT
);
INSERT INTO ConfigSettings (OfficeGUID, CCPrintDefault, STPrintDefault, ORPrintDefault, CameraCardSortDefault, CameraCardNewPageDefault)
  VALUES ('Default', 'Default', 'Default', 'Default', 'Default', 'Default');
