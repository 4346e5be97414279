/*
 * Shows a page that checks whether the user held in session already has an activity row for today,
 * and lets that user log out. On first load, Page_Load looks up the UserActivity row for the
 * session's user code and today's date. When no row exists, it hides the panel, the warning label
 * and the logout link. The logout link posts back to lb2_Click, which stamps that same row as
 * logged out. Both handlers get opened connections from GetSqlConnection, whose string comes from
 * Linqconnection.txt in the site folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class Login_Check : System.Web.UI.Page
{
    /// <summary>
    /// Copy of the session user code, filled only during the first load.
    /// </summary>
    string usercode = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request runs the check; postbacks such as the logout click skip it.
        if (!IsPostBack)
        {
            if (Session["usercode"] != null && Session["collegecode"] != null)
            {
                SqlConnection myconn;
                usercode = Convert.ToString(Session["usercode"]);
                // Today's date as MM/dd/yy, so 7 March 2024 gives 03/07/24. The query converts
                // AccessDate with SQL Server style 1, which yields the same mm/dd/yy text, so both
                // sides compare equal on the same day.
                string sdate = DateTime.Now.ToString("MM/dd/yy");
                SqlCommand cmd;

                // A blank or whitespace-only user code clears the whole session instead of
                // querying.
                if (usercode.Trim() != "")
                {
                    myconn = GetSqlConnection();
                    cmd = new SqlCommand("select * from UserActivity where UserCode=@UserCode and convert(varchar(15),AccessDate,1)=@AccessDate", myconn);
                    cmd.Parameters.AddWithValue("@UserCode", usercode);
                    cmd.Parameters.AddWithValue("@AccessDate", sdate);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    myconn.Close();
                    // A row for today leaves the panel, the already-logged-on label and the logout
                    // link showing; with no row they are hidden.
                    if (dt.Rows.Count > 0)
                    {

                    }
                    else
                    {
                        Panel1.Visible = false;
                        Label1.Visible = false;
                        LinkButton3.Visible = false;
                    }
                }
                else
                {
                    Session.RemoveAll();
                }
            }
            else
            {
                Panel1.Visible = false;
                Label1.Visible = false;
                LinkButton3.Visible = false;
            }
        }


    }

    #region sqlconnection
    /// <summary>
    /// Returns a new connection that is already open; the caller owns it and must close it.
    /// </summary>
    public SqlConnection GetSqlConnection()
    {
        SqlConnection sqlcon = new SqlConnection();
        sqlcon.ConnectionString = GetConnectionString();
        if (sqlcon.State == ConnectionState.Closed)
        {
            sqlcon.Open();
        }
        return sqlcon;
    }

    /// <summary>
    /// A Linqconnection.txt of exactly one line is used as the plain connection string. With more
    /// lines, the first line is decrypted. If that text lacks the timeout suffix, the suffix is
    /// appended, the result is re-encrypted and written back over the first line, so later calls
    /// find it. An empty file makes connectionstring[0] throw.
    /// </summary>
    private string GetConnectionString()
    {
        string sqlconnectionstring;
        string[] connectionstring = File.ReadAllLines(Server.MapPath("Linqconnection.txt"));
        if (connectionstring.GetUpperBound(0) == 0)
        {
            sqlconnectionstring = connectionstring[0];
        }
        else
        {
            TripleDESCryptoServiceProvider objTDEncrypt = new TripleDESCryptoServiceProvider();
            sqlconnectionstring = objTDEncrypt.Decrypt(connectionstring[0]);
            if (!sqlconnectionstring.Contains(";Connection Timeout=2000"))
            {
                sqlconnectionstring += ";Connection Timeout=2000";
                sqlconnectionstring = objTDEncrypt.Encrypt(sqlconnectionstring);
                connectionstring[0] = sqlconnectionstring;
                File.WriteAllLines(Server.MapPath("Linqconnection.txt"), connectionstring);
                sqlconnectionstring = objTDEncrypt.Decrypt(sqlconnectionstring);
            }
        }
        return sqlconnectionstring;
    }
    #endregion

    protected void lb2_Click(object sender, EventArgs e)
    {

        // Without a session user code, the session is simply cleared.
        if (Session["usercode"] != null)
        {
            SqlConnection myconn;
            string sdate = DateTime.Now.ToString("MM/dd/yy");
            SqlCommand cmd;
            myconn = GetSqlConnection();
            cmd = new SqlCommand("select * from UserActivity where UserCode=@UserCode and convert(varchar(15),AccessDate,1)=@AccessDate", myconn);
            cmd.Parameters.AddWithValue("@UserCode", Convert.ToString(Session["usercode"]));
            cmd.Parameters.AddWithValue("@AccessDate", sdate);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // Only an existing row for today is updated, and both LoginDateTime and LogoutDateTime
            // get the server's current time.
            if (dt.Rows.Count > 0)
            {

                SqlCommand com_update = new SqlCommand("update UserActivity set LoginDateTime=getdate(),LogoutDateTime=getdate(),UserStatus='LOGOUT',IPAddress=@IPAddress where UserCode=@UserCode and convert(varchar(15),AccessDate,1)=@AccessDate", myconn);
                // REMOTE_ADDR can be null, so an empty string is stored in that case.
                com_update.Parameters.AddWithValue("@IPAddress", HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] ?? "");
                com_update.Parameters.AddWithValue("@UserCode", Convert.ToString(Session["usercode"]));
                com_update.Parameters.AddWithValue("@AccessDate", sdate);
                int res = com_update.ExecuteNonQuery();
                if (res > 0)
                {
                    // Clears just the user code key; other session keys stay.
                    Session["usercode"] = null;
                }
                else
                {
                    Label1.Text = "Unable to update";
                }
            }
            else
            {
                Session.RemoveAll();
            }
            myconn.Close();

        }


        else
        {
            Session.RemoveAll();
        }

    }
}
