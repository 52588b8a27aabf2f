-- Sample scanners for the example and the tests.
INSERT IGNORE INTO PDAMachine (MachineID, Name) VALUES
  ('P01', '一号扫描枪'),
  ('P02', '二号扫描枪'),
  ('P03', '三号扫描枪');
