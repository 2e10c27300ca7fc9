/*
 * Binds a drop-down list to one user's employees, sorted by name, using the connection string from
 * dbconnect.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public class employee_list
{
    // Fills the list with the user's employees: name as text, id as value.
    public void show_employee_list(DropDownList ddl, string user_id)
    {
        DataTable dt = new DataTable();
        using (SqlConnection con = new SqlConnection(dbconnect.connection_string))
        {
            SqlDataAdapter adt = new SqlDataAdapter("SELECT Emp_id, Emp_name FROM Employee_master WHERE user_id = @user_id ORDER BY Emp_name", con);
            // int.Parse throws on a user_id that is not a whole number, so no query runs.
            adt.SelectCommand.Parameters.Add("@user_id", SqlDbType.Int).Value = int.Parse(user_id);
            adt.Fill(dt);
        }
        ddl.DataSource = dt;
        ddl.DataTextField = "Emp_name";
        ddl.DataValueField = "Emp_id";
        ddl.DataBind();
    }
}
