/*
 * Takes an uploaded .xls or .xlsx sheet and, for each data row, changes Registration.Roll_No from
 * the sheet's Roll_No value to its New_Roll_No value. The first row is read as headings to find
 * both columns by name, in any order. Every later row then runs one parameterised update over a
 * single connection from GetSqlConnection. A missing file, wrong extension or missing heading is
 * reported in lbl_error and ends the click before any database call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using ExcelDataReader;

public partial class UpdateNewRollNo : System.Web.UI.Page
{
    SqlConnection con = new SqlConnection();
    SqlCommand cmd;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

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
        if (!FileUpload1.HasFile)
        {
            lbl_error.Text = "Please choose a file";
            return;
        }
        // Only the extension is checked, in lower case, so a name ending in .XLSX also passes.
        string extension = Path.GetExtension(FileUpload1.FileName).ToLower();
        if (extension != ".xls" && extension != ".xlsx")
        {
            lbl_error.Text = "Please choose an Excel file (.xls or .xlsx)";
            return;
        }
        // The reader detects the workbook format from the stream and starts on the first sheet.
        using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(FileUpload1.PostedFile.InputStream))
        {
            // -1 marks a heading that was not found. If a heading appears twice, the later column
            // wins.
            int rollColumn = -1, newRollColumn = -1;
            // An empty sheet leaves both indexes at -1 and ends in the heading message.
            if (reader.Read())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string heading = Convert.ToString(reader.GetValue(i)).Trim();
                    // Headings are trimmed but matched case-sensitively, so roll_no is not
                    // recognised.
                    if (heading == "Roll_No")
                        rollColumn = i;
                    else if (heading == "New_Roll_No")
                        newRollColumn = i;
                }
            }
            if (rollColumn < 0 || newRollColumn < 0)
            {
                lbl_error.Text = "The sheet needs the columns Roll_No and New_Roll_No";
                return;
            }
            con = GetSqlConnection();
            // The heading row was consumed above, so only data rows reach here. Rows run in sheet
            // order and each sees earlier changes: swapping A→B then B→A ends with both rows
            // holding A. A Roll_No that matches nothing updates no record and gives no message.
            while (reader.Read())
            {
                cmd = new SqlCommand("update Registration set Roll_No=@NewRollNo where Roll_No=@RollNo", con);
                cmd.Parameters.AddWithValue("@NewRollNo", Convert.ToString(reader.GetValue(newRollColumn)).Trim());
                cmd.Parameters.AddWithValue("@RollNo", Convert.ToString(reader.GetValue(rollColumn)).Trim());
                cmd.ExecuteNonQuery();
            }
            con.Close();
        }
        // This is also shown when the sheet has headings but no data rows.
        lbl_error.Text = "Updated Successfully";
    }
}
