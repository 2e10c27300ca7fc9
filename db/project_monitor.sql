-- Project_monitor: the tables and procedures that html_ProjectMaster uses (T-SQL, batches split by GO).
CREATE TABLE ClientMaster (CID int IDENTITY(1,1) PRIMARY KEY, CName varchar(100) NOT NULL, user_id int NOT NULL)
GO
CREATE TABLE Employee_master (Emp_id int IDENTITY(1,1) PRIMARY KEY, Emp_name varchar(100) NOT NULL, user_id int NOT NULL)
GO
CREATE TABLE PName_codes (PName varchar(200) NOT NULL, PCode varchar(20) NOT NULL, user_id int NOT NULL)
GO
CREATE TABLE Project_master (
    PrID int IDENTITY(1,1) PRIMARY KEY,
    PName varchar(200) NOT NULL,
    PCode varchar(20) NOT NULL,
    Project_team varchar(1000),
    project_team_id nvarchar(500),
    End_user varchar(200),
    project_desc varchar(1000),
    project_cost varchar(50),
    supply_cost varchar(50),
    project_Time int,
    C_id int,
    pro_startdate datetime,
    End_Date datetime,
    project_period varchar(20),
    projectmanager_id int,
    user_id int NOT NULL,
    currency varchar(10),
    P_plan_approval bit NOT NULL DEFAULT 0,
    project_status bit NOT NULL DEFAULT 1)
GO
CREATE PROCEDURE Sp_NewProject_insert
    @PName varchar(200), @Project_team varchar(1000), @End_user varchar(200), @PCode varchar(20),
    @project_desc varchar(1000), @project_cost varchar(50), @supply_cost varchar(50), @project_Time varchar(20),
    @C_id int, @Project_team_id nvarchar(500), @pro_startdate datetime, @End_Date datetime,
    @project_period varchar(20), @projectmanager_id int, @User_id int, @currency varchar(10), @P_plan_approval bit
AS
BEGIN
    INSERT INTO Project_master (PName, PCode, Project_team, project_team_id, End_user, project_desc, project_cost,
        supply_cost, project_Time, C_id, pro_startdate, End_Date, project_period, projectmanager_id, user_id, currency,
        P_plan_approval, project_status)
    VALUES (@PName, @PCode, @Project_team, @Project_team_id, @End_user, @project_desc, @project_cost,
        @supply_cost, @project_Time, @C_id, @pro_startdate, @End_Date, @project_period, @projectmanager_id, @User_id, @currency,
        @P_plan_approval, 1);
    INSERT INTO PName_codes (PName, PCode, user_id) VALUES (@PName, @PCode, @User_id);
END
GO
CREATE PROCEDURE sp_select_projectmaster_details @User_id int
AS
BEGIN
    SELECT PrID, PCode, PName, Project_team, End_user, project_desc, project_cost, supply_cost,
        pro_startdate, End_Date, project_Time,
        CASE WHEN project_status = 1 THEN 'Open' ELSE 'Closed' END AS Status,
        CASE WHEN P_plan_approval = 1 THEN 'Approved' ELSE 'Pending' END AS Plan_approval
    FROM Project_master WHERE user_id = @User_id ORDER BY PrID DESC;
END
GO
