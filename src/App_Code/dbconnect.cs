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
            new SqlDataAdapter(query, con).Fill(dt);
        }
        return dt;
    }

    public static int ExecuteNonQuery(string query)
    {
        using (SqlConnection con = new SqlConnection(connection_string))
        {
            con.Open();
            return new SqlCommand(query, con).ExecuteNonQuery();
        }
    }
}
