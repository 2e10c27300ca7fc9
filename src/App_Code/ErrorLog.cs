using System;
using System.IO;
using System.Web;

public class ErrorLog
{
    // Appends the exception to App_Data/ErrorLog.txt, where a person can read it.
    public static void write(Exception ex)
    {
        string path = HttpContext.Current.Server.MapPath("~/App_Data/ErrorLog.txt");
        lock (typeof(ErrorLog))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, DateTime.Now + " " + HttpContext.Current.Request.RawUrl + Environment.NewLine + ex + Environment.NewLine + Environment.NewLine);
        }
    }
}
