/*
 * Copies every row of Supplier into SupplierMaster, matching on SupplierCode: when the update
 * changes no existing record, the same row is inserted instead. The reader and both commands share
 * the one connection from GetSqlConnection, which builds its string from Linqconnection.txt and
 * decrypts the first line when the file has more than one line. A browser alert reports success
 * after the reader is exhausted and the connection is closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

public partial class SupplierTableChange : System.Web.UI.Page
{
    SqlConnection con = new SqlConnection();
    SqlCommand cmd, cmd1;
    /// <summary>
    /// Each name is both a column read from Supplier and, with an @ prefix, a parameter of the
    /// update and the insert, so all three must agree.
    /// </summary>
    string[] supplierColumns = { "SupplierCode", "SupplierName", "Address", "City", "PhoneNo", "EmailID" };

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
        // One line is used as plain text; more lines mean the first is Base64 cipher text that may
        // get the timeout appended and saved back.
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
        cmd = new SqlCommand("select SupplierCode,SupplierName,Address,City,PhoneNo,EmailID from Supplier", con);
        SqlDataReader dr = cmd.ExecuteReader();
        while (dr.Read())
        {
            // A new command for each row keeps parameters from the previous row from piling up.
            cmd1 = new SqlCommand("update SupplierMaster set SupplierName=@SupplierName,Address=@Address,City=@City,PhoneNo=@PhoneNo,EmailID=@EmailID where SupplierCode=@SupplierCode", con);
            foreach (string column in supplierColumns)
            {
                // Convert.ToString turns DBNull into an empty string, so null values in Supplier
                // are written as empty text.
                cmd1.Parameters.AddWithValue("@" + column, Convert.ToString(dr[column]));
            }
            // Zero affected rows means no record has this SupplierCode, so the text switches to an
            // insert that reuses the parameters already bound. If Supplier holds a code twice, the
            // first row inserts and the second updates that new record.
            if (cmd1.ExecuteNonQuery() == 0)
            {
                cmd1.CommandText = "insert into SupplierMaster (SupplierCode,SupplierName,Address,City,PhoneNo,EmailID) values (@SupplierCode,@SupplierName,@Address,@City,@PhoneNo,@EmailID)";
                cmd1.ExecuteNonQuery();
            }
        }
        dr.Close();
        con.Close();
        ClientScript.RegisterStartupScript(GetType(), "updated", "alert('Updated Successfully');", true);
    }
}
