/*
 * Runs SQL against the database named by the Project_monitorConnectionString setting, opening a
 * new connection for each call: getData returns a query's rows as a DataTable, and ExecuteNonQuery
 * runs a parameterised statement and returns its affected-row count.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public class dbconnect
{
    public static string connection_string
    {
        get { return ConfigurationManager.ConnectionStrings["Project_monitorConnectionString"].ConnectionString; }
    }

    public static DataTable getData(string query)
    {
        DataTable dt = new DataTable();
        using (SqlConnection con = new SqlConnection(connection_string))
        {
            // Fill opens and closes the connection itself.
            new SqlDataAdapter(query, con).Fill(dt);
        }
        return dt;
    }

    public static int ExecuteNonQuery(string query, params SqlParameter[] parameters)
    {
        using (SqlConnection con = new SqlConnection(connection_string))
        {
            con.Open();
            SqlCommand cmd = new SqlCommand(query, con);
            cmd.Parameters.AddRange(parameters);
            return cmd.ExecuteNonQuery();
        }
    }
}
