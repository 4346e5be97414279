/*
 * Fills gaps between fee allotments and daily finance transactions. btn_update_click and
 * update_click each walk FT_FeeAllot with a reader. For an allotment with no matching
 * FT_FinDailyTransaction row, they add zero-amount allotment rows per ledger and a ledger 83
 * transaction carrying the fee amount. update1_click first validates the From and To boxes through
 * check and Check_Date_Format, then marks unprocessed allotments by setting RefNo. The field con
 * is shared: handlers swap it to a fresh connection for inner work and restore it, and GetFunction
 * queries through whatever con holds.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class UpdateFeeallotanddailytrans : System.Web.UI.Page
{
    #region page load
    /// <summary>
    /// Current connection used by the handlers and by GetFunction; it must be open before
    /// GetFunction is called.
    /// </summary>
    SqlConnection con = new SqlConnection();
    SqlCommand cmd;
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #endregion

    /// <summary>
    /// Walks every allotment row; a row with a blank FeeAmount or FinYearFK is skipped.
    /// </summary>
    protected void btn_update_click(object sender, EventArgs e)
    {
         con = GetSqlConnection();
        // Keeps the outer connection that dr1 reads from, so con can be pointed back to it after
        // each inner connection closes.
        SqlConnection allotcon = con;
        SqlCommand cmd = new SqlCommand("select FeeAmount,App_No,FeeAllotDate,FinYearFK,BatchPK from FT_FeeAllot", con);
        SqlDataReader dr1;
        dr1 = cmd.ExecuteReader();
        while (dr1.Read())
        {
            if (Convert.ToString(dr1["FeeAmount"]) != "" && Convert.ToString(dr1["FinYearFK"]) != "")
            {
                // Looks for a transaction with the same student, date, financial year and batch.
                // Any hit means the allotment is already posted, and nothing is written for it.
                SqlCommand cmd1 = new SqlCommand("select CreditAmount from FT_FinDailyTransaction where App_No=@AppNo and TransDate=@TransDate and FinYearFK=@FinYearFK and BatchYearFK=@BatchYearFK", con);
                cmd1.Parameters.AddWithValue("@AppNo", Convert.ToString(dr1["App_No"]));
                cmd1.Parameters.AddWithValue("@TransDate", Convert.ToString(dr1["FeeAllotDate"]));
                cmd1.Parameters.AddWithValue("@FinYearFK", Convert.ToString(dr1["FinYearFK"]));
                cmd1.Parameters.AddWithValue("@BatchYearFK", Convert.ToString(dr1["BatchPK"]));
                SqlDataReader dr2;
                dr2 = cmd1.ExecuteReader();
                if (dr2.HasRows)
                { }
                else
                {
                    // Values are copied out of dr1 as strings before the inner work starts.
                    string financeyear = Convert.ToString(dr1["FinYearFK"]);
                    string feeAmount = Convert.ToString(dr1["FeeAmount"]);
                    string appNo = Convert.ToString(dr1["App_No"]);
                    string batchYear = Convert.ToString(dr1["BatchPK"]);
                    string allottedDate = Convert.ToString(dr1["FeeAllotDate"]);

                    dr2.Close();
                    // A new connection serves the ledger lookup and the inserts, separate from the
                    // one dr1 is still reading.
                    con = GetSqlConnection();
                    // Selects ledgers budgeted for the student's college under header mode 1 for
                    // this year and batch, leaving out ledgers 82 to 87.
                    cmd = new SqlCommand(" select distinct LedgerFK from FM_FinBudget where HeaderFK in (select HeaderPK from FM_HeaderMaster where HeaderMode=1 and CollegeCode in (select CollegeCode from Registration where App_No=@AppNo)) and FinyearFK=@FinYearFK and BatchYear=@BatchYear and LedgerPK not in (82,83,84,85,86,87)", con);
                    cmd.Parameters.AddWithValue("@AppNo", appNo);
                    cmd.Parameters.AddWithValue("@FinYearFK", financeyear);
                    cmd.Parameters.AddWithValue("@BatchYear", batchYear);
                    dr2 = cmd.ExecuteReader();
                    if (dr2.HasRows)
                    {
                        while (dr2.Read())
                        {
                            string LedgerFK = Convert.ToString(dr2["LedgerFK"]);
                            // Each such ledger gets an allotment row with zero fee, paid and
                            // balance amounts and category 14.
                            SqlCommand cmd2 = new SqlCommand("insert into FT_FeeAllot (LedgerFK,FeeAmount,PaidAmount,BalAmount,App_No,FeeCategory,FeeAllotDate,FinYearFK,BatchPK)values(@LedgerFK,'0.00','0.00','0.00',@AppNo,'14',@FeeAllotDate,@FinYearFK,@BatchPK)", con);
                            cmd2.Parameters.AddWithValue("@LedgerFK", LedgerFK);
                            cmd2.Parameters.AddWithValue("@AppNo", appNo);
                            cmd2.Parameters.AddWithValue("@FeeAllotDate", allottedDate);
                            cmd2.Parameters.AddWithValue("@FinYearFK", financeyear);
                            cmd2.Parameters.AddWithValue("@BatchPK", batchYear);
                            cmd2.ExecuteNonQuery();

                        }
                    }
                    // Posts one credit on ledger 83 for the whole fee amount of the outer row,
                    // dated with its allot date.
                    cmd1 = new SqlCommand("insert into FT_FinDailyTransaction (CreditAmount,ExamMonth,ExamYear,LedgerFK,TransType,VoucherType,VoucherNo,TransDate,Narration,PayMode,DebitAmount,FinYearFK,actual_Remark,TransCode,BatchYearFK)values(@CreditAmount,'0','0','83','1','0','0',@TransDate,'','0','0.00',@FinYearFK,'FeeDetails','',@BatchYearFK)", con);
                    cmd1.Parameters.AddWithValue("@CreditAmount", feeAmount);
                    cmd1.Parameters.AddWithValue("@TransDate", allottedDate);
                    cmd1.Parameters.AddWithValue("@FinYearFK", financeyear);
                    cmd1.Parameters.AddWithValue("@BatchYearFK", batchYear);
                    cmd1.ExecuteNonQuery();
                    // Closes the inner connection and restores con to the outer one, so the Close
                    // after the loop shuts the outer connection.
                    con.Close();
                    con = allotcon;
                }
                // Closes whichever reader dr2 now holds; in the posting branch, that is the ledger
                // reader from the inner connection.
                dr2.Close();
            }
        }
        con.Close();
    }



    /// <summary>
    /// Returns a newly opened connection; callers close it or hand it to con.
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
    /// A one-line file is a plain connection string. Otherwise the first line is decrypted and, if
    /// it lacks the timeout suffix, rewritten encrypted with it.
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

    /// <summary>
    /// Works like btn_update_click but keyed by allotment primary key. It covers allotments outside
    /// ledgers 82 and 83 that have a FinYearFK but no FeeDetails transaction tied to their
    /// FeeAllotPK. Each gets zero-amount allotment rows referenced by a new voucher number and a
    /// ledger 83 transaction with equal credit and debit.
    /// </summary>
    protected void update_click(object sender, EventArgs e)
    {
        // Declared outside the loop, so when the transaction table is empty a row reuses the
        // previous row's voucher number, or the empty string for the first row.
        string totalVoucher = "";
        con = GetSqlConnection();
        SqlConnection allotcon = con;
        SqlCommand cmd = new SqlCommand("select FeeAmount,App_No,FeeAllotDate,FinYearFK,BatchPK,FeeAllotPK from FT_FeeAllot where LedgerFK not in ('82','83')", con);
        SqlDataReader dr1;
        dr1 = cmd.ExecuteReader();
        while (dr1.Read())
        {
            if (Convert.ToString(dr1["FinYearFK"]) != "")
            {
                SqlCommand cmd1 = new SqlCommand("select CreditAmount from FT_FinDailyTransaction where App_No=@AppNo and TransDate=@TransDate and FinYearFK=@FinYearFK and BatchYearFK=@BatchYearFK and FeeAllotFK=@FeeAllotFK and actual_Remark='FeeDetails'", con);
                cmd1.Parameters.AddWithValue("@AppNo", Convert.ToString(dr1["App_No"]));
                cmd1.Parameters.AddWithValue("@TransDate", Convert.ToString(dr1["FeeAllotDate"]));
                cmd1.Parameters.AddWithValue("@FinYearFK", Convert.ToString(dr1["FinYearFK"]));
                cmd1.Parameters.AddWithValue("@BatchYearFK", Convert.ToString(dr1["BatchPK"]));
                cmd1.Parameters.AddWithValue("@FeeAllotFK", Convert.ToString(dr1["FeeAllotPK"]));
                SqlDataReader dr2;
                dr2 = cmd1.ExecuteReader();
                if (dr2.HasRows)
                { }
                else
                {
                    // The next voucher number is the VoucherNo of the newest transaction by
                    // TransDailyPK plus one; for example, a last VoucherNo of 41 gives "42".
                    SqlCommand cmdvoucher = new SqlCommand("select Top 1 VoucherNo from FT_FinDailyTransaction order by TransDailyPK desc", con);
                    using (SqlDataAdapter dvoucher = new SqlDataAdapter(cmdvoucher))
                    {
                        DataSet dsvoucher = new DataSet();
                        dvoucher.Fill(dsvoucher);
                        if (dsvoucher.Tables[0].Rows.Count > 0)
                        {
                            int voucher_No = Convert.ToInt32(dsvoucher.Tables[0].Rows[0]["VoucherNo"]);
                            voucher_No++;
                            totalVoucher = Convert.ToString(voucher_No);

                        }
                    }
                    string financeyear = Convert.ToString(dr1["FinYearFK"]);
                    string feeAmount = Convert.ToString(dr1["FeeAmount"]);
                    string appNo = Convert.ToString(dr1["App_No"]);
                    string batchYear = Convert.ToString(dr1["BatchPK"]);
                    string allottedDate = Convert.ToString(dr1["FeeAllotDate"]);
                    string feeAllotPk = Convert.ToString(dr1["FeeAllotPK"]);
                    // Runs on con, which is still the outer connection here. It returns the first
                    // matching PayMode, or an empty string when none exists.
                    string PMode = GetFunction("select PayMode from FT_FinDailyTransaction where App_No = @AppNo and TransDate=@TransDate and FinYearFK=@FinYearFK and BatchYearFK=@BatchYearFK", new SqlParameter("@AppNo", appNo), new SqlParameter("@TransDate", allottedDate), new SqlParameter("@FinYearFK", financeyear), new SqlParameter("@BatchYearFK", batchYear));

                    dr2.Close();
                    con = GetSqlConnection();
                    // Ledgers that already hold a positive credit for this allotment's key,
                    // outside ledgers 82 to 87; each gets a zero allotment row whose RefNo is the
                    // voucher number.
                    cmd = new SqlCommand(" select Distinct LedgerFK from FT_FinDailyTransaction where App_No=@AppNo and FinYearFK=@FinYearFK and BatchYearFK=@BatchYearFK and CreditAmount>0 and FeeAllotFK in (@FeeAllotFK)  and LedgerFK not in ('82','83','84','85','86','87')", con);
                    cmd.Parameters.AddWithValue("@AppNo", appNo);
                    cmd.Parameters.AddWithValue("@FinYearFK", financeyear);
                    cmd.Parameters.AddWithValue("@BatchYearFK", batchYear);
                    cmd.Parameters.AddWithValue("@FeeAllotFK", feeAllotPk);
                    dr2 = cmd.ExecuteReader();
                    if (dr2.HasRows)
                    {
                        while (dr2.Read())
                        {
                            string LedgerFK = Convert.ToString(dr2["LedgerFK"]);
                            SqlCommand cmd2 = new SqlCommand("insert into FT_FeeAllot (LedgerFK,FeeAmount,PaidAmount,BalAmount,App_No,FeeCategory,FeeAllotDate,FinYearFK,BatchPK,RefNo)values(@LedgerFK,'0.00','0.00','0.00',@AppNo,'14',@FeeAllotDate,@FinYearFK,@BatchPK,@RefNo)", con);
                            cmd2.Parameters.AddWithValue("@LedgerFK", LedgerFK);
                            cmd2.Parameters.AddWithValue("@AppNo", appNo);
                            cmd2.Parameters.AddWithValue("@FeeAllotDate", allottedDate);
                            cmd2.Parameters.AddWithValue("@FinYearFK", financeyear);
                            cmd2.Parameters.AddWithValue("@BatchPK", batchYear);
                            cmd2.Parameters.AddWithValue("@RefNo", totalVoucher);
                            cmd2.ExecuteNonQuery();

                        }
                    }

                    // The same fee amount goes into both CreditAmount and DebitAmount, with
                    // transaction type 3 and voucher type 7, linked back through FeeAllotFK.
                    cmd1 = new SqlCommand("insert into FT_FinDailyTransaction (CreditAmount,ExamMonth,ExamYear,LedgerFK,TransType,VoucherType,VoucherNo,TransDate,Narration,PayMode,DebitAmount,FinYearFK,actual_Remark,TransCode,BatchYearFK,GLPostFlag,Day,FeeAllotFK)values(@FeeAmount,'0','0','83','3','7',@VoucherNo,@TransDate,'',@PayMode,@FeeAmount,@FinYearFK,'FeeDetails','',@BatchYearFK,'0','0',@FeeAllotFK)", con);
                    cmd1.Parameters.AddWithValue("@FeeAmount", feeAmount);
                    cmd1.Parameters.AddWithValue("@VoucherNo", totalVoucher);
                    cmd1.Parameters.AddWithValue("@TransDate", allottedDate);
                    cmd1.Parameters.AddWithValue("@PayMode", PMode);
                    cmd1.Parameters.AddWithValue("@FinYearFK", financeyear);
                    cmd1.Parameters.AddWithValue("@BatchYearFK", batchYear);
                    cmd1.Parameters.AddWithValue("@FeeAllotFK", feeAllotPk);
                    cmd1.ExecuteNonQuery();
                    con.Close();
                    // Restores the outer connection so the loop continues and the final Close
                    // covers it.
                    con = allotcon;
                }
                dr2.Close();
            }
        }
        con.Close();
    }
    /// <summary>
    /// Runs a query on the shared con and returns the first column of the first row as text, or an
    /// empty string when no row comes back. Parameters are added as given, and a SqlParameter
    /// cannot sit in two commands, so each instance serves one call only.
    /// </summary>
    public string GetFunction(string query, params SqlParameter[] parameters)
    {
        SqlCommand cmd = new SqlCommand();
        DataSet ds = new DataSet();
        SqlDataAdapter da = new SqlDataAdapter();
        cmd.CommandText = query;
        cmd.Connection = con;
        cmd.Parameters.AddRange(parameters);
        da.SelectCommand = cmd;
        da.Fill(ds);
        string sqlMsg = "";
        if (ds.Tables.Count > 0)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                sqlMsg = ds.Tables[0].Rows[0][0].ToString();
            }
        }
        return sqlMsg;
    }

    /// <summary>
    /// Hides the error panel and validates the From and To dates. It then reads allotments with
    /// RefNo 0 outside ledgers 82 and 83 and finally marks all of them with RefNo 9.
    /// </summary>
    protected void update1_click(object sender, EventArgs e)
    {
        lblerr.Visible = false;
        btnerr.Visible = false;
        btnexit.Visible = false;
       errorbody.Visible = false;
     
        lblerr.Visible = false;
        if (check(TextBox1, TextBox2))
        {
            con = GetSqlConnection();
            DateTime dt;
            DateTime dt1;
            string dtvalue=TextBox1.Text;
            // check has already accepted the text, so parsing here cannot fail; for example,
            // "5/3/2024" becomes "03/05/2024" and then 5 March 2024.
            string value = DateTime.ParseExact(dtvalue, "d/M/yyyy", CultureInfo.InvariantCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            dt = DateTime.ParseExact(value, "MM/dd/yyyy", CultureInfo.InvariantCulture);
            string dtvalue1=TextBox2.Text;
            string value1 = DateTime.ParseExact(dtvalue1, "d/M/yyyy", CultureInfo.InvariantCulture).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            dt1 = DateTime.ParseExact(value1, "MM/dd/yyyy", CultureInfo.InvariantCulture);
            string totalVoucher = "";
            cmd = new SqlCommand("select FeeAmount,App_No,FinYearFK,BatchPK,FeeAllotDate,FeeAllotPK from FT_FeeAllot where LedgerFK not in ('82','83') and RefNo='0'", con);
            SqlDataReader dr1;
            dr1 = cmd.ExecuteReader();
            while (dr1.Read())
            {
                // Recomputed for each row as the last voucher number plus one.
                SqlCommand cmdvoucher = new SqlCommand("select Top 1 VoucherNo from FT_FinDailyTransaction order by TransDailyPK desc", con);
                using (SqlDataAdapter dvoucher = new SqlDataAdapter(cmdvoucher))
                {
                    DataSet dsvoucher = new DataSet();
                    dvoucher.Fill(dsvoucher);
                    if (dsvoucher.Tables[0].Rows.Count > 0)
                    {
                        int voucher_No = Convert.ToInt32(dsvoucher.Tables[0].Rows[0]["VoucherNo"]);
                        voucher_No++;
                        totalVoucher = Convert.ToString(voucher_No);

                    }
                }
                string financeyear = Convert.ToString(dr1["FinYearFK"]);
                string feeAmount = Convert.ToString(dr1["FeeAmount"]);
                string appNo = Convert.ToString(dr1["App_No"]);
                string batchYear = Convert.ToString(dr1["BatchPK"]);
                string allottedDate = Convert.ToString(dr1["FeeAllotDate"]);
                string feeAllotPk = Convert.ToString(dr1["FeeAllotPK"]);
                // Looks up the first PayMode for the student across all dates through GetFunction
                // on con.
                string Pmode = GetFunction("select PayMode from FT_FinDailyTransaction where App_No = @AppNo", new SqlParameter("@AppNo", appNo));
            }
            // Uses the same filter as the reader, so every row it listed moves to RefNo 9 and a
            // repeat click finds none of them.
            SqlCommand cmd2 = new SqlCommand("update FT_FeeAllot set RefNo='9' where LedgerFK not in ('82','83') and RefNo='0'", con);
            cmd2.ExecuteNonQuery();
            con.Close();
            lblerr.Visible = true;
            btnerr.Visible = true;
            btnexit.Visible = true;
            errorbody.Visible = true;
            lblerr.Text += "Updated successfully";
         }
    }

    /// <summary>
    /// Returns true only when both texts pass Check_Date_Format. Otherwise it sets a message naming
    /// the bad field, or both fields, and shows the error panel.
    /// </summary>
    public bool check(TextBox txtfrom, TextBox txtto)
    {
        if ((Check_Date_Format(txtfrom.Text)) == false)
        {
            if ((Check_Date_Format(txtto.Text)) == false)
            {
                lblerr.Text = "From and To Date should be in DD/MM/YYYY Format";
                lblerr.Visible = true;
                errorbody.Visible = true;
                btnerr.Visible = true;
                btnexit.Visible = true;
                return false;
            }
            else
            {
                lblerr.Text = "From Date should be in DD/MM/YYYY Format";
                lblerr.Visible = true;
                errorbody.Visible = true;
                btnerr.Visible = true;
                btnexit.Visible = true;
                return false;
            }
        }
        else if ((Check_Date_Format(txtto.Text)) == false)
        {
            lblerr.Text = "To Date should be in DD/MM/YYYY Format";
            lblerr.Visible = true;
            errorbody.Visible = true;
            btnerr.Visible = true;
            btnexit.Visible = true;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Accepts d/M/yyyy text with exactly three parts, a day of 1 to 31, a month of 1 to 12 and a
    /// four-character year. It also rejects day 31 in February, April, June, September and
    /// November. For example, "15/08/2023" passes, while "31/4/2024" or "15-08-2023" fails.
    /// </summary>
    public bool Check_Date_Format(string tempDate)
    {
        string[] dateParts = tempDate.Split('/');
        // TryParseExact runs before the Convert.ToInt32 calls, so those only see parts that
        // already parsed as numbers.
        if (dateParts.GetUpperBound(0) == 2 && DateTime.TryParseExact(tempDate, "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
        {
            if ((Convert.ToInt32(dateParts[0]) <= 31) && (Convert.ToInt32(dateParts[0]) != 0) && (Convert.ToInt32(dateParts[1]) <= 12) && (Convert.ToInt32(dateParts[1])) != 0 && (dateParts[2].Length == 4))
            {
                if ((Convert.ToInt32(dateParts[0]) == 31) && ((Convert.ToInt32(dateParts[1]) == 02) || (Convert.ToInt32(dateParts[1]) == 04) || (Convert.ToInt32(dateParts[1]) == 06) || (Convert.ToInt32(dateParts[1]) == 09) || (Convert.ToInt32(dateParts[1]) == 11)))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Dismisses the error panel and its buttons.
    /// </summary>
    protected void btnerr_Click(object sender, EventArgs e)
    {
        lblerr.Visible = false;
        btnerr.Visible = false;
        btnexit.Visible = false;
        errorbody.Visible = false;
    }
    /// <summary>
    /// Leaves this page for Index.aspx.
    /// </summary>
    protected void btnexit_Click(object sender, EventArgs e)
    {
        Response.Redirect("Index.aspx");
    }
}
