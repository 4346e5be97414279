/*
 * Reads every ItemCode from ItemMaster and, on the button click, saves each code as a CODE_39
 * barcode JPEG in the site's BarCode folder, then shows the codes and their images as an HTML
 * table inside phTimeTable. GetSqlConnection returns an open connection built from
 * GetConnectionString, which reads Linqconnection.txt and, when that file has more than one line,
 * decrypts its first line through TripleDESCryptoServiceProvider. The click handler closes the
 * connection as soon as the dataset is filled, so no connection is held while the images are
 * written.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Web.UI;
using ZXing;
using ZXing.Common;

public partial class BarCode : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    #region  Connection

    public SqlConnection GetSqlConnection()
    {
        SqlConnection sqlcon = new SqlConnection();
        sqlcon.ConnectionString = GetConnectionString();
        // A new SqlConnection starts Closed, so this always opens it; the caller gets an open
        // connection and is the one that closes it.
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
        // An upper bound of 0 means exactly one line, which is used as plain text. Two or more
        // lines make the first line Base64 cipher text. An empty file gives -1, takes the decrypt
        // branch, and throws when it indexes element 0.
        if (connectionstring.GetUpperBound(0) == 0)
        {
            sqlconnectionstring = connectionstring[0];
        }
        else
        {
            TripleDESCryptoServiceProvider objTDEncrypt = new TripleDESCryptoServiceProvider();
            sqlconnectionstring = objTDEncrypt.Decrypt(connectionstring[0]);
            // When the timeout setting is missing, it is appended, re-encrypted and written back
            // over the first line while the other lines are kept, so later calls skip this
            // rewrite.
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

    protected void btnButton_Click(object sender, EventArgs e)
    {
        SqlConnection con = GetSqlConnection();
        SqlCommand cmd = new SqlCommand("select ItemCode from ItemMaster", con);
        DataSet dsitem = new DataSet();
        using (SqlDataAdapter daitem = new SqlDataAdapter(cmd))
        {
            daitem.Fill(dsitem);
        }
        con.Close();
        // With no rows, nothing is written to disk and IDdiv keeps its current visibility.
        if (dsitem.Tables[0].Rows.Count > 0)
        {
            string folder = Server.MapPath("~/BarCode");
            Directory.CreateDirectory(folder);
            // One timestamp, to the second, is shared by every image from this click, so file
            // names within a click differ only by item code.
            string time = DateTime.Now.ToString("ddMMyyyyHHmmss");
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.CODE_39;
            writer.Options = new EncodingOptions { Width = 300, Height = 80 };
            StringBuilder table = new StringBuilder("<table>");
            foreach (DataRow row in dsitem.Tables[0].Rows)
            {
                string itemCode = Convert.ToString(row["ItemCode"]);
                string imageName = "barcodeimg" + time + itemCode + ".Jpeg";
                using (Bitmap image = writer.Write(itemCode))
                {
                    image.Save(Path.Combine(folder, imageName), ImageFormat.Jpeg);
                }
                // Each image is saved at 300x80 but shown at 80x80; the item code is HTML-encoded
                // for the cell text.
                table.Append("<tr><td>" + Server.HtmlEncode(itemCode) + "</td><td><img src='../BarCode/" + imageName + "?' style='height: 80px; width: 80px;' /></td></tr>");
            }
            table.Append("</table>");
            phTimeTable.Controls.Add(new LiteralControl(table.ToString()));
            IDdiv.Visible = true;
        }
    }
}
