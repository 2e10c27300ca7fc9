-- Data for the SQL Server stand-in: clients and employees of users 1 and 2, which the larger
-- program's other pages would have entered. Users 1 and 2 have no projects yet.
INSERT INTO ClientMaster (CName, user_id) VALUES ('Zenith Traders', 1), ('Acme Builders', 1), ('Globex', 2);
INSERT INTO Employee_master (Emp_name, user_id) VALUES ('Ravi Kumar', 1), ('Anita Shah', 1), ('John Mathew', 1), ('Priya Nair', 2);
