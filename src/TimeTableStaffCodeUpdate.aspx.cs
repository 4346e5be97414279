/*
 * Moves a staff member's records from an old staff code to a new one. btn_update_click copies the
 * TeachPersonDeatils rows of the old code under the new code. It then points the derescode and
 * staffapp columns of timetable_Master at the new code and deletes the old rows. The page's own
 * GetSqlConnection and GetConnectionString supply the open connection, read from
 * Linqconnection.txt.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

public partial class TimeTableStaffCodeUpdate : System.Web.UI.Page
{
    #region page load
    /// <summary>
    /// Shared by the click handler and replaced by a freshly opened connection on each click.
    /// </summary>
    SqlConnection con = new SqlConnection();
    SqlCommand cmd, cmd1;
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #endregion

    #region  Connection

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
    /// Same Linqconnection.txt rule as the other pages: a single line is plain text, while more
    /// lines mean an encrypted first line that may be rewritten with the timeout suffix.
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

    protected void btn_update_click(object sender, EventArgs e)
    {
        con = GetSqlConnection();
        string staffcode = txtoldstaffcode.Text;
        string newstaffcode = txtnewstaffcode.Text;
        // Exact, case-sensitive comparison with no trimming; two empty boxes count as equal and
        // stop here.
        if (staffcode == newstaffcode)
        {
            con.Close();
            lbl_error.Visible = true;
            lbl_error.Text = "Old and New StaffCode are the same";
            return;
        }
        // The copy is inserted before the timetable references move and before the old rows are
        // deleted, so the staff record exists under the new code when the timetable rows point at
        // it. With no rows for the old code, nothing is copied, no timetable rows change and the
        // page still reports success.
        cmd = new SqlCommand("insert into TeachPersonDeatils ([GS _ No],[Staff Name],[PH-No],Present,[Dept no],[Teacher Limit],[Start time],[End time],[Break from],[Break to],[weekDepart],[weekOff],staffCode ,[join date]) select [GS _ No],[Staff Name],[PH-No],Present,[Dept no],[Teacher Limit],[Start time],[End time],[Break from],[Break to],[weekDepart],[weekOff],@NewStaffCode ,[join date] from TeachPersonDeatils where staffCode=@StaffCode", con);
        cmd.Parameters.AddWithValue("@NewStaffCode", newstaffcode);
        cmd.Parameters.AddWithValue("@StaffCode", staffcode);
        cmd.ExecuteNonQuery();
        cmd1 = new SqlCommand("update timetable_Master set derescode=@NewStaffCode where derescode=@StaffCode", con);
        cmd1.Parameters.AddWithValue("@NewStaffCode", newstaffcode);
        cmd1.Parameters.AddWithValue("@StaffCode", staffcode);
        cmd1.ExecuteNonQuery();
        cmd1 = new SqlCommand("update timetable_Master set staffapp=@NewStaffCode where staffapp=@StaffCode", con);
        cmd1.Parameters.AddWithValue("@NewStaffCode", newstaffcode);
        cmd1.Parameters.AddWithValue("@StaffCode", staffcode);
        cmd1.ExecuteNonQuery();
        // Runs last. Each statement commits on its own, so if this delete throws, the copy and the
        // repointed timetable rows stay in place.
        cmd1 = new SqlCommand("delete from TeachPersonDeatils where staffCode=@StaffCode", con);
        cmd1.Parameters.AddWithValue("@StaffCode", staffcode);
        cmd1.ExecuteNonQuery();
        con.Close();
        lbl_error.Visible = true;
        lbl_error.Text = "Updated Successfully";

    }



}
