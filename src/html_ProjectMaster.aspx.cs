/*
 * Lets the signed-in user create projects and then list, edit, delete, close and approve that
 * user's projects. Page_Load checks the session and reads User_id from it on every request. On the
 * first load it also fills the project-head and client lists and proposes the next project code.
 * Saving sends the form to the Sp_NewProject_insert stored procedure, then resets the form and
 * rebuilds the lists and code. Each grid action writes to Project_master and then reloads the grid
 * through bind_projectdetils_grid, so the rows shown match the database. Date boxes recompute an
 * inclusive day count.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class html_ProjectMaster : System.Web.UI.Page
{
    /// <summary>
    /// Created without a connection string. ddlPDetails_SelectedIndexChanged and btnSave_Click
    /// assign one before opening it.
    /// </summary>
    private SqlConnection cn = new SqlConnection();

    /// <summary>
    /// Built from configuration when the page is constructed. It is only used by the grid's data
    /// adapter, which opens and closes it itself during Fill.
    /// </summary>
    public SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString);

    private SqlDataAdapter adt;
    private DataSet ds;

    /// <summary>
    /// Holds the code built by Bind_new_projectCode before it is copied to the code box and the
    /// session.
    /// </summary>
    private string ccode;
    private string pname;
    private string pcode;
    private string padmin;
    private string billingamt;
    private string workfrom;
    private string workto;
    private string narration;
    private string billingentry;
    private string psr_rp;
    private string psr_kp;
    private string psr_ad;
    private string psr_dd;
    private string psr_bs;
    private string cname;
    private string Pteam;
    private string End_user;
    private string end_date;
    /// <summary>
    /// Shared query text. Each method overwrites it before running its own query.
    /// </summary>
    private string strSelect;

    public DataTable dt;

    private SqlDataReader dr;

    private SqlCommand cmd;

    /// <summary>
    /// A new page instance is created on every request, so this starts at zero each time. Page_Load
    /// must set it before any bind method or handler runs, because every query filters or stamps
    /// rows with it.
    /// </summary>
    private int User_id;

    int var;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Both session keys are required. If either is missing, the user is sent back to
            // index.aspx.
            if (Session["Admin"] == null || Session["User_id"] == null)
                Response.Redirect("~/index.aspx");

            if (!IsPostBack)
            {
                // int.Parse throws if the session value is not an integer. The catch below logs
                // it, and the lists and code are then left unbound.
                User_id = int.Parse(Session["User_id"].ToString());

                // The project-head list, the client list and the next code are built only on first
                // load. Postbacks rely on view state to keep them.
                Bind_Project_Manager();
                bind_client_list();
                Bind_new_projectCode();
            }
            if (IsPostBack)
            {
                // Postback handlers such as save, edit and delete need the user id too, so it is
                // read again here.
                User_id = int.Parse(Session["User_id"].ToString());
            }


        }

        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }
    public void Bind_new_projectCode()
    {
        try
        {
            // Takes the digits after the leading character of every PCode for this user, up to 10
            // characters, and keeps the highest as an integer. It gives 0 when the user has no
            // projects. For example, codes P07 and P12 yield 12.
            strSelect = "select coalesce(max(cast(substring(PCode, 2, 10) as int)), 0) from Project_master where user_id=" + User_id;
            dt = dbconnect.getData(strSelect);
            // An aggregate without GROUP BY returns a single row, so the loop reads that one
            // value. The else branch supplies P01 as a default.
            if (dt.Rows.Count > 0)
            {
                string p_iD = "";

                foreach (DataRow row in dt.Rows)
                {
                    p_iD = row[0].ToString();
                }

                int project_id = Convert.ToInt32(p_iD) + 1;

                // Numbers 1 to 9 get a leading zero so short codes keep three characters: 9
                // becomes P09, while 10 becomes P10 and 100 becomes P100. With no projects, 0 + 1
                // gives P01.
                if (project_id == 1 || project_id == 2 || project_id == 3 || project_id == 4 || project_id == 5 || project_id == 6 || project_id == 7 || project_id == 8 || project_id == 9)
                {
                    ccode = "P0" + project_id;
                }
                else
                {
                    ccode = "P" + project_id;
                }
                txtPCode.Text = ccode;
                // The proposed code is kept in the session as well as shown in the text box.
                Session["Pcode"] = ccode;
            }
            else
            {
                ccode = "P01";
                txtPCode.Text = ccode;
                Session["Pcode"] = ccode;
            }
        }

        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
        finally
        {
            cn.Close();
        }
    }

    public void bind_client_list()
    {
        try
        {
            // The list is rebuilt from empty on each call, so rebinding after a save does not
            // duplicate clients.
            ddlCName.Items.Clear();
            ddlCName.Items.Insert(0, new ListItem("-Select-"));
            // btnSave_Click later converts the selected value to an integer client id.
            strSelect = "SELECT [CName], [CID] FROM [ClientMaster] WHERE [user_id] = " + User_id + " ORDER BY [CName]";
            dt = dbconnect.getData(strSelect);
            ddlCName.DataSource = dt;
            ddlCName.DataBind();
        }

        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    public void Bind_Project_Manager()
    {
        try
        {
            ddl_selectProjectManager.Items.Clear();
            // The employees are loaded first and the placeholder is inserted afterwards, so it
            // sits at index 0. Its value equals its text, so saving with the placeholder selected
            // fails Convert.ToInt32 and reports "Record not inserted."
            employee_list objemployee_list = new employee_list();
            objemployee_list.show_employee_list(ddl_selectProjectManager, Convert.ToString(User_id));
            ddl_selectProjectManager.Items.Insert(0, new ListItem("- Select Project Head -"));
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void ddlCName_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    protected void ddlPDetails_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // Looks up the stored code for the chosen project name, passing the name as a
            // parameter. ExecuteScalar returns null when no row matches, and Convert.ToString
            // turns that into an empty string, which clears the code box.
            pname = ddlPDetails.SelectedItem.Text;
            cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;
            strSelect = "Select PCode from PName_codes where PName=@PName and user_id=" + User_id + "";
            cmd = new SqlCommand(strSelect, cn);
            cmd.Parameters.AddWithValue("@PName", pname ?? "");
            cn.Open();
            object obj = cmd.ExecuteScalar();
            pcode = Convert.ToString(obj);
            txtPCode.Text = pcode;
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
        finally
        {
            cn.Close();
        }
    }

    protected void btnExit_Click(object sender, EventArgs e)
    {
        Response.Redirect("ClientMaster.aspx");
    }
    protected void btnAddAssign_Click(object sender, EventArgs e)
    {
      // The code currently in the box is handed to AddAssignment.aspx through the session.
      Session["pcode"] = txtPCode.Text;
        Response.Redirect("AddAssignment.aspx");
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string emp = "";
            string emp_id = "";

            // Trims the name and title-cases it for the current culture, so "new web portal"
            // becomes "New Web Portal". Words already in capitals stay as they are.
            pname = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(txtPName.Text.Trim());


            // Two passes over the same items build parallel comma-terminated lists of names and
            // ids in the same order. For example, selecting A (3) and B (7) gives "A,B," and
            // "3,7,". The edit handler later trims the trailing comma before splitting the ids.
            foreach (ListItem li in ddl_employee11.Items)
            {
                if (li.Selected)
                {
                    emp += li.Text + ",";
                }
            }

            foreach (ListItem li in ddl_employee11.Items)
            {
                if (li.Selected)
                {
                    emp_id += li.Value + ",";
                }
            }

            // With no team member chosen, only the message is set and nothing is saved.
            if (emp_id == "")
            {
                lblInsert.Text = "Please Select Team members.";
            }
            else
            {

                pcode = txtPCode.Text.Trim();
                string project_desc = txt_projectdesc.Text.Trim();
                string project_supply_cost = txtSupplyCost.Text.Trim();

                string project_cost = txt_projectcost.Text.Trim();
                string project_time = txt_completion_time.Text;

                // The "-Select-" placeholder is not numeric and throws here. The outer catch logs
                // it and shows "Record not inserted."
                int C_id = Convert.ToInt32(ddlCName.SelectedValue);
                string prostart_date = txt_time.Text;
                end_date = EndDate.Text;
                End_user = txtenduser.Text;
                int Pmanager_Id = Convert.ToInt32(ddl_selectProjectManager.SelectedValue);

                string curr_rates = "";

                // The loop only checks that some item is selected and then takes SelectedItem's
                // text. With nothing selected the currency stays an empty string.
                foreach (ListItem li_curr in rb_currency.Items)
                {
                    if (li_curr.Selected)
                    {
                        curr_rates = rb_currency.SelectedItem.Text;
                    }
                }

                cn.ConnectionString = ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString;

                cmd = new SqlCommand("Sp_NewProject_insert", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@PName", SqlDbType.VarChar).Value = pname;
                cmd.Parameters.Add("@Project_team", SqlDbType.VarChar).Value = emp;
                cmd.Parameters.Add("@End_user", SqlDbType.VarChar).Value = End_user;

                cmd.Parameters.Add("@PCode", SqlDbType.VarChar).Value = pcode;

                cmd.Parameters.Add("@project_desc", SqlDbType.VarChar).Value = project_desc;

                cmd.Parameters.Add("@project_cost", SqlDbType.VarChar).Value = project_cost;
                cmd.Parameters.Add("@supply_cost", SqlDbType.VarChar).Value = project_supply_cost;

                cmd.Parameters.Add("@project_Time", SqlDbType.VarChar).Value = project_time;

                cmd.Parameters.Add("@C_id", SqlDbType.Int).Value = C_id;
                cmd.Parameters.Add("@Project_team_id", SqlDbType.NVarChar).Value = emp_id;
                // The dates go in as text on DateTime parameters. They are converted when the
                // command runs, so an unreadable date fails inside the inner try and reports
                // "Record not inserted."
                cmd.Parameters.Add("@pro_startdate", SqlDbType.DateTime).Value = prostart_date;
                cmd.Parameters.Add("@End_Date", SqlDbType.DateTime).Value = end_date;
                // The period unit is fixed to "Days", matching the inclusive day count that
                // CalculateDays writes into the completion-time box.
                cmd.Parameters.Add("@project_period", SqlDbType.VarChar, 20).Value = "Days";
                cmd.Parameters.Add("@projectmanager_id", SqlDbType.Int).Value = Pmanager_Id;
                cmd.Parameters.Add("@User_id", SqlDbType.Int).Value = User_id;

                cmd.Parameters.Add("@currency", SqlDbType.VarChar).Value = curr_rates;
                // New projects are stored with plan approval set. The grid's Approve command sets
                // the same column to 1.
                cmd.Parameters.Add("@P_plan_approval", SqlDbType.Bit).Value = true;

                try
                {
                    cn.Open();
                    cmd.ExecuteNonQuery();

                    lblInsert.Visible = true;
                    lblInsert.Text = "Record inserted successfully";

                    lnl_go_projet_plan.Visible = true;
                    // clear() empties every text box, including the code box. The lists are then
                    // rebuilt and Bind_new_projectCode refills the code, so the next entry starts
                    // from the code after the one just saved.
                    clear();
                    Bind_Project_Manager();
                    bind_client_list();
                    rb_currency.ClearSelection();
                    Bind_new_projectCode();
                }
                catch (Exception ex)
                {
                    ErrorLog.write(ex);
                    lblInsert.Text = "Record not inserted.";
                }
                finally
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
            lblInsert.Text = "Record not inserted.";
        }

    }

    /// <summary>
    /// Resets the text inputs and team selection only. Dropdowns and currency are rebuilt or
    /// cleared by the caller.
    /// </summary>
    public void clear()
    {
        txtPCode.Text = "";
        txtPName.Text = "";
        txt_time.Text = "";
        txt_projectcost.Text = "";
        txtSupplyCost.Text = "";
        txt_projectdesc.Text = "";
        txt_completion_time.Text = "";
        txtenduser.Text = "";
        txt_time.Text = "";
        EndDate.Text = "";
        ddl_employee11.ClearSelection();

    }

    protected void btnCloseAssign_Click(object sender, EventArgs e)
    {
        Response.Redirect("IndividualWIP.aspx");
    }
    protected void rbPartial_CheckedChanged(object sender, EventArgs e)
    {
        // Session["Partial"] holds 1 when the partial option is checked, and rbFull_CheckedChanged
        // sets it back to 0.
        Session["Partial"] = 1;
    }
    protected void rbFull_CheckedChanged(object sender, EventArgs e)
    {
        Session["Partial"] = 0;
    }



    #region Show All 
    protected void btnShowAll_Click(object sender, EventArgs e)
    {
        bind_projectdetils_grid();
               
    }

    protected void gv_Project_details_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        gv_Project_details.EditIndex = -1;

    }
    protected void gv_Project_details_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {


    }

    /// <summary>
    /// Loads this user's projects through sp_select_projectmaster_details. The grid is rebound only
    /// when rows come back. Otherwise only the message is set, and the grid is left as it was.
    /// </summary>
    public void bind_projectdetils_grid()
    {
        try
        {
            adt = new SqlDataAdapter("sp_select_projectmaster_details", con);
            adt.SelectCommand.CommandType = CommandType.StoredProcedure;
            adt.SelectCommand.Parameters.Add("@User_id", SqlDbType.Int).Value = User_id;
            // This local table hides the dt field, so the grid data never replaces the field's
            // contents.
            DataTable dt = new DataTable();
            adt.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                lblInsert.Text = "";
                gv_Project_details.DataSource = dt;
                gv_Project_details.DataBind();
            }
            else
            {
                lblInsert.Text = " No records found.";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    #endregion

    protected void gv_Project_details_RowEditing1(object sender, GridViewEditEventArgs e)
    {
        // The grid must be rebound after setting EditIndex, so the row renders with its edit
        // controls before they are looked up below.
        gv_Project_details.EditIndex = e.NewEditIndex;
        this.bind_projectdetils_grid();

        Label lbl_pid = (Label)gv_Project_details.Rows[e.NewEditIndex].Cells[0].FindControl("lbl_prid");
        CheckBoxList chkst = (CheckBoxList)gv_Project_details.Rows[e.NewEditIndex].Cells[2].FindControl("chkprojectteam");

        // Reads the stored comma list of team ids for the row's project to pre-check its members.
        DataTable dt_view_emp = dbconnect.getData("select project_team_id from Project_Master where PrID=" + lbl_pid.Text);

        foreach (DataRow dr in dt_view_emp.Rows)
        {
            string team_ids = dr["project_team_id"].ToString();
            // The stored list ends with a comma. Trimming it first keeps Split from producing an
            // empty last entry: "3,7," becomes "3" and "7".
            string trimmed_team_ids = team_ids.TrimEnd(',');

            string[] strsplit = trimmed_team_ids.Split(',');

            int n = 0;

            // Every checkbox whose value matches a stored id is checked. n tracks the item's
            // position in the list.
            foreach (ListItem li1 in chkst.Items)
            {
                foreach (string str in strsplit)
                {
                    if (str == li1.Value)
                    {
                        chkst.Items[n].Selected = true;
                        if (li1.Selected)
                        {
                            team_ids = team_ids + li1.Value + ",";
                        }
                    }
                }
                n++;
            }
        }

    }

    protected void gv_Project_details_RowCancelingEdit1(object sender, GridViewCancelEditEventArgs e)
    {
        gv_Project_details.EditIndex = -1;
        bind_projectdetils_grid();
    }

    protected void gv_Project_details_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        try
        {
            GridViewRow gr = gv_Project_details.Rows[e.RowIndex];
            Label lbl_pid = (Label)gr.Cells[0].FindControl("lbl_prid");

            // Deletes the project whose PrID is in the row's hidden label. The grid is reloaded
            // and the alert shown only when a row was actually removed.
            string query = "delete from Project_master where PrID='" + lbl_pid.Text + "'";
            int i = dbconnect.ExecuteNonQuery(query);
            if (i > 0)
            {
                bind_projectdetils_grid();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Del_msg", "alert('Delete Project Successfully..');", true);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }

    }
    protected void gv_Project_details_RowUpdating1(object sender, GridViewUpdateEventArgs e)
    {
        try
        {
            GridViewRow gr = gv_Project_details.Rows[e.RowIndex];

            Label lbl_pid = (Label)gr.Cells[0].FindControl("lbl_prid");
            // Single quotes are doubled because these values are placed inside SQL string literals
            // in the update below, so O'Neil is written as O''Neil.
            string pname = ((TextBox)gr.Cells[0].FindControl("txt_pname")).Text.Replace("'", "''");

            CheckBoxList ck = (CheckBoxList)gr.Cells[2].FindControl("chkprojectteam");
            string end_user = ((TextBox)gr.Cells[0].FindControl("txt_enduser")).Text.Replace("'", "''");
            string projectdesc = ((TextBox)gr.Cells[0].FindControl("txt_project_desc")).Text.Replace("'", "''");

            string projectcost = ((TextBox)gr.Cells[0].FindControl("txt_project_cost")).Text.Replace("'", "''");

            string supply_cost = ((TextBox)gr.Cells[0].FindControl("txt_project_cost1")).Text.Replace("'", "''");

            string end_date = ((TextBox)gr.Cells[0].FindControl("txt_pro_end_date")).Text.Replace("'", "''");
            string st_date = ((TextBox)gr.Cells[0].FindControl("txt_pro_start_date")).Text.Replace("'", "''");

            // Both dates are parsed before the emptiness test. An empty or unreadable box throws,
            // the outer catch logs it, and nothing is updated.
            DateTime endDT = Convert.ToDateTime(end_date);
            DateTime startDT = Convert.ToDateTime(st_date);

            string days = ((TextBox)gr.Cells[0].FindControl("txt_time")).Text;

            if (st_date != "" && end_date != "")
            {
                // Counts days inclusively: an end on the same day as the start gives 1, and an end
                // six days later gives 7. An end before the start stops the update with a message.
                if (endDT >= startDT)
                {
                    TimeSpan t = endDT.Subtract(startDT);
                    int Activitydays = t.Days; Activitydays++;
                    days = Activitydays.ToString();
                }
                else
                {
                    lblmsg.Text = "End Date should not be less than start date";
                    return;
                }
            }

            String pro_team_id = "";
            String project_team = "";

            int p = 0;
            // For each checked member, the ids gathered so far are written straight to
            // project_team_id. After the loop the row holds the full list; checking 3 and 7 writes
            // "3," and then "3,7,". If nothing is checked, the stored ids stay unchanged.
            for (p = 0; p < ck.Items.Count; p++)
            {
                if (ck.Items[p].Selected)
                {
                    pro_team_id += ck.Items[p].Value + ",";
                    project_team += ck.Items[p].Text + ",";

                    dbconnect.getData("update Project_master set project_team_id='" + pro_team_id + "'" +
                        "where user_id='" + User_id + "' and PrID=" + lbl_pid.Text);
                }
            }

            string startdate = ((TextBox)gr.Cells[0].FindControl("txt_pro_start_date")).Text;

            DateTime pro_start_date = Convert.ToDateTime(startdate);
            // Dropping the time part and formatting as MM/dd/yyyy gives the literal text used for
            // both dates in the update query.
            pro_start_date = pro_start_date.Date;

            string prostart_date = pro_start_date.ToString("MM/dd/yyyy");

            string endate = ((TextBox)gr.Cells[0].FindControl("txt_pro_end_date")).Text;


            DateTime pro_end_date = Convert.ToDateTime(endate);
            pro_end_date = pro_end_date.Date;

            string proend_date = pro_end_date.ToString("MM/dd/yyyy");

            // Recomputes the inclusive count from the date-only values. An end before the start
            // has already returned above.
            if (pro_end_date >= pro_start_date)//TO Calculate Days From Start and End Date
            {
                try
                {
                    TimeSpan t = pro_end_date.Subtract(pro_start_date);
                    int Activitydays = t.Days;
                    Activitydays++;
                    days = Activitydays.ToString();

                }
                catch (Exception ex)
                {
                    ErrorLog.write(ex);
                }
            }

            int projectTime;
            // The update is abandoned without a message if the day count is not an integer.
            if (!int.TryParse(days, out projectTime))
            {
                return;
            }

            // Only the team names go in as a parameter. The other values are inlined with their
            // quotes already doubled. The row is matched by PrID alone, and the team ids were
            // written separately above.
            string query = "update Project_master set PName='" + pname + "', Project_team=@Project_team,End_user='" + end_user + "',project_desc='" + projectdesc + "',project_cost='" + projectcost + "',supply_cost='" + supply_cost + "',pro_startdate='" + prostart_date + "',project_Time=" + projectTime + ",End_Date='" + proend_date + "' where PrID='" + lbl_pid.Text + "' ";
            int i = dbconnect.ExecuteNonQuery(query, new SqlParameter("@Project_team", project_team));
            // On success the grid leaves edit mode, reloads and confirms with an alert. When no
            // row changed, the grid stays in edit mode.
            if (i > 0)
            {
                gv_Project_details.EditIndex = -1;
                bind_projectdetils_grid();
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Del_msg", "alert('Project information updated Successfully..');", true);

            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void gv_Project_details_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            // The command argument is read as the row index. A non-numeric argument throws and is
            // only logged.
            int rowIndex = Convert.ToInt32(e.CommandArgument);

            Label l_prid = ((Label)gv_Project_details.Rows[rowIndex].FindControl("lbl_prid"));
            String pro_id = l_prid.Text;
            // Close sets project_status to 0, and Approve sets P_plan_approval to 1. Any other
            // command name changes nothing. In both cases the grid reloads only when a row was
            // updated.
            if (e.CommandName == "Close")
            {
                string query = "update Project_master set project_status=0 where prid=" + pro_id + "";
                int cnt = dbconnect.ExecuteNonQuery(query);
                if (cnt > 0)
                {
                    this.bind_projectdetils_grid();

                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyScript", "alert('Successfully project closed.!!');", true);
                }
            }
            if (e.CommandName == "Approve")
            {
                string query = "update Project_master set P_plan_approval=1 where prid=" + pro_id + "";
                int cnt = dbconnect.ExecuteNonQuery(query);
                if (cnt > 0)
                {
                    this.bind_projectdetils_grid();
                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "MyScript", "alert('Successfully project plan approved.!!');", true);
                }
            }
        }

        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }


    protected void gv_Project_details_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new page index must be set before rebinding, or the grid would redraw the old page.
        gv_Project_details.PageIndex = e.NewPageIndex;
        this.bind_projectdetils_grid();
    }
    protected void gv_Project_details_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Header and footer rows have a RowIndex of -1 and have no cost label, so they are
            // skipped.
            if (e.Row.RowIndex < 0)
                return;


            Label lcost = (Label)e.Row.FindControl("lbl_project_cost");
            lcost.Text = Add_Thousand.add_thousand(lcost.Text);
        }
        catch (Exception ex)
        {

            ErrorLog.write(ex);
        }
    }

    /// <summary>
    /// Writes the inclusive day count into the completion-time box. For example, an end three days
    /// after the start gives 4. There is no order check here: an end one day before the start gives
    /// 0. Unreadable dates are only logged.
    /// </summary>
    private void CalculateDays()
    {
        try
        {
            DateTime startDT = Convert.ToDateTime(txt_time.Text);
            DateTime endDT = Convert.ToDateTime(EndDate.Text);


            TimeSpan t = endDT.Subtract(startDT);
            int Activitydays = t.Days;
            Activitydays++;
            txt_completion_time.Text = Activitydays.ToString();
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void EndDate_TextChanged(object sender, EventArgs e)
    {
        // Both dates are needed before a count can be made.
        if (txt_time.Text == "" || EndDate.Text == "")
            return;
        try
        {
            DateTime startDT = Convert.ToDateTime(txt_time.Text);
            DateTime endDT = Convert.ToDateTime(EndDate.Text);

            if (endDT >= startDT)
            {
                CalculateDays();
            }
            else
            {
                // When the end is before the start, only the message is set and the previous
                // completion time is left in place.
                lblmsg.Text = "End Date should not be less than start date";

            }
        }
        catch (Exception ex)
        {
            ErrorLog.write(ex);
        }
    }

    protected void txt_time_TextChanged(object sender, EventArgs e)
    {
        // Recalculates only when an end date exists. CalculateDays itself does not compare the two
        // dates.
        if (EndDate.Text != "")
        {
            CalculateDays();
        }
    }
}
