-- The tables that the dialog reads. MariaDB stands in for the program's SQL Server database.
CREATE TABLE IF NOT EXISTS DictInternalKey (
  ID SMALLINT NOT NULL,
  Data VARCHAR(50) NOT NULL,
  Type VARCHAR(50) NOT NULL,
  PRIMARY KEY (Type, ID)
) CHARACTER SET utf8mb4;

-- The groupings of BatchAssignPdaForm.lueGroupBy_EditValueChanged.
INSERT IGNORE INTO DictInternalKey (ID, Data, Type) VALUES
  (0, '单号', 'AssignCondition'),
  (1, '单号+货号', 'AssignCondition'),
  (2, '单号+货号+颜色', 'AssignCondition'),
  (3, '单号+库位', 'AssignCondition'),
  (4, '单号+货架', 'AssignCondition');

CREATE TABLE IF NOT EXISTS PDAMachine (
  MachineID VARCHAR(20) NOT NULL PRIMARY KEY,
  Name VARCHAR(50) NOT NULL
) CHARACTER SET utf8mb4;
