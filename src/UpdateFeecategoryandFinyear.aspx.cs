/*
 * Repairs fee allotments and their finance transactions for one college and financial year.
 * Page_Load fills the college list from the session's college codes and the year list for the
 * first college; changing the college reloads the years. btnFeeCode_Click then runs four passes
 * over FT_FeeAllot. They recategorise allotments of students without an active registration,
 * delete the rows matched by a second query, and post ledger 83 transactions for allotments that
 * have none. Every step shares the field con, opened through GetSqlConnection.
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

public partial class UpdateFeecategoryandFinyear : System.Web.UI.Page
{
    #region page load
    /// <summary>
    /// Replaced by an opened connection in each handler and closed at its end.
    /// </summary>
    SqlConnection con = new SqlConnection();
    SqlCommand cmd, cmd1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            con = GetSqlConnection();
            // The session value is a comma list such as '13','14'. Each code is trimmed of spaces
            // and single quotes and bound as its own parameter @CollegeCode0, @CollegeCode1 and so
            // on. That gives college_code in (@CollegeCode0,@CollegeCode1).
            string[] collegeCodes = Convert.ToString(Session["NewCollegeCode"]).Split(',');
            string[] collegeParams = new string[collegeCodes.Length];
            cmd = new SqlCommand();
            cmd.Connection = con;
            for (int i = 0; i < collegeCodes.Length; i++)
            {
                collegeParams[i] = "@CollegeCode" + i;
                cmd.Parameters.AddWithValue(collegeParams[i], collegeCodes[i].Trim().Trim('\''));
            }
            cmd.CommandText = "select siroff,coll_acronymn,degree_code,college_code from collinfo where college_code in (" + string.Join(",", collegeParams) + ") ";
            using (SqlDataAdapter dacoll = new SqlDataAdapter(cmd))
            {
                DataSet dscoll = new DataSet();
                dacoll.Fill(dscoll);
                // With no matching colleges, the list is left unbound.
                if (dscoll.Tables[0].Rows.Count > 0)
                {
                    ddlCollege.DataSource = dscoll;
                    ddlCollege.DataTextField = "Coll_acronymn";
                    ddlCollege.DataValueField = "College_code";
                    ddlCollege.DataBind();

                }
            }
            // Loads the years for whichever college the list now selects, which is the first bound
            // row on a fresh load, with the newest start year first.
            cmd = new SqlCommand("select Finyearpk,FinYearStart,FinYearEnd from FM_Finyearmaster where CollegeCode=@CollegeCode order by FinYearStart desc", con);
            cmd.Parameters.AddWithValue("@CollegeCode", ddlCollege.SelectedValue);
            using (SqlDataAdapter dfinyear = new SqlDataAdapter(cmd))
            {
                DataSet dsfinyear = new DataSet();
                dfinyear.Fill(dsfinyear);
                if (dsfinyear.Tables[0].Rows.Count > 0)
                {
                    ddlFinyear.DataSource = dsfinyear;
                    ddlFinyear.DataTextField = "FinYearStart";
                    ddlFinyear.DataValueField = "Finyearpk";
                    ddlFinyear.DataBind();
                }
            }
            con.Close();
        }
    }
    #endregion
    protected void btnFeeCode_Click(object sender, EventArgs e)
    {
        ErrorLbl.Visible = false;
        try
        {
            string college = ddlCollege.SelectedValue;
            string finyear = ddlFinyear.SelectedValue;
            con = GetSqlConnection();

            // Selects allotments in category 1 with a nonzero amount, outside ledgers 82 to 87,
            // for students registered under the college but with no registration that has delflag
            // 0 and is not DEBAR.
            cmd = new SqlCommand("select distinct FeePK,app_no,FinYearFK from FT_FeeAllot where app_no is not null and FeeCategory='1' and FeeAmount<>'0.00' and LedgerFK not in ('82','83','84','85','86','87') and app_no not in (select App_No from Registration where CollegeCode in (@College) and delflag=0 and Exam_Flag<>'DEBAR') and App_No in (select App_No from Registration where CollegeCode in (@College) group by App_No) and FinYearFK in (@FinYear) ", con);
            cmd.Parameters.AddWithValue("@College", college);
            cmd.Parameters.AddWithValue("@FinYear", finyear);
            SqlDataReader dr;
            dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                string mypk = Convert.ToString(dr["FeePK"]);

                // Each FeePK is moved to category 14 one at a time while the reader runs.
                cmd1 = new SqlCommand("Update FT_FeeAllot set FeeCategory='14' where FeePK in (@FeePK)", con);
                cmd1.Parameters.AddWithValue("@FeePK", mypk);
                cmd1.ExecuteNonQuery();
            }
            dr.Close();
            // Every FeePK this query returns is deleted one at a time.
            cmd = new SqlCommand("select distinct FeePK,app_no,FinYearFK from FT_FeeAllot where app_no not in (select App_No from Registration where CollegeCode in (@College) group by App_No) and FinYearFK not in (@FinYear) and App_No in (select App_No from Registration where CollegeCode in (@College)) and FinYearFK in (@FinYear) and LedgerFK not in ('82','83','84','85','86','87')", con);
            cmd.Parameters.AddWithValue("@College", college);
            cmd.Parameters.AddWithValue("@FinYear", finyear);
            dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                string mypk = Convert.ToString(dr["FeePK"]);
                cmd1 = new SqlCommand("delete from FT_FeeAllot where FeePK  in (@FeePK)", con);
                cmd1.Parameters.AddWithValue("@FeePK", mypk);
                cmd1.ExecuteNonQuery();
            }
            dr.Close();
            // Selects allotments with a positive amount on ledgers other than 83 whose FeeAllotPK
            // has no positive credit transaction outside ledgers 82 to 87 in this year.
            cmd = new SqlCommand("select distinct app_no,BatchPK,FeeAllotDate,FeeAllotPK from FT_FeeAllot where App_No in (select App_No from Registration where CollegeCode in (@College) group by App_No) and FinYearFK=@FinYear and FeeAmount>0 and ledgerfk<> '83' and FeeAllotPK not in (select FeeAllotFK from FT_FinDailyTransaction where App_No in (select App_No from Registration where CollegeCode in (@College) group by App_No) and FinYearFK=@FinYear and CreditAmount>0 and LedgerFK not in ('82','83','84','85','86','87'))", con);
            cmd.Parameters.AddWithValue("@College", college);
            cmd.Parameters.AddWithValue("@FinYear", finyear);
            using (SqlDataAdapter danonfee = new SqlDataAdapter(cmd))
            {
                DataSet dsnonfee = new DataSet();
                danonfee.Fill(dsnonfee);
                if (dsnonfee.Tables[0].Rows.Count > 0)
                {
                    for (int initfee = 0; initfee < dsnonfee.Tables[0].Rows.Count; initfee++)
                    {
                        string appno = dsnonfee.Tables[0].Rows[initfee]["app_no"].ToString();
                        string batchyear = dsnonfee.Tables[0].Rows[initfee]["BatchPK"].ToString();
                        string feedate = dsnonfee.Tables[0].Rows[initfee]["FeeAllotDate"].ToString();
                        string feepk = dsnonfee.Tables[0].Rows[initfee]["FeeAllotPK"].ToString();

                        // Takes the amount from another allotment row of the same student, year,
                        // batch and date. Only the first such row is used, and with none the
                        // allotment gets no transaction.
                        cmd = new SqlCommand("select FeeAmount from FT_FeeAllot where App_No=@AppNo and FinYearFK=@FinYear and BatchPK=@BatchPK and FeeAllotDate=@FeeAllotDate and FeeAllotPK<>@FeeAllotPK ", con);
                        cmd.Parameters.AddWithValue("@AppNo", appno);
                        cmd.Parameters.AddWithValue("@FinYear", finyear);
                        cmd.Parameters.AddWithValue("@BatchPK", batchyear);
                        cmd.Parameters.AddWithValue("@FeeAllotDate", feedate);
                        cmd.Parameters.AddWithValue("@FeeAllotPK", feepk);
                        using (SqlDataAdapter da1 = new SqlDataAdapter(cmd))
                        {
                            DataSet ds1 = new DataSet();
                            da1.Fill(ds1);
                            if (ds1.Tables[0].Rows.Count > 0)
                            {
                                string FeeAmount = ds1.Tables[0].Rows[0]["FeeAmount"].ToString();
                                // Posts the amount as both credit and debit on ledger 83 with
                                // voucher number 0, dated with the allotment date and linked
                                // through FeeAllotFK.
                                cmd1 = new SqlCommand("insert into FT_FinDailyTransaction (CreditAmount,ExamMonth,ExamYear,LedgerFK,TransType,VoucherType,VoucherNo,TransDate,Narration,PayMode,DebitAmount,FinYearFK,actual_Remark,TransCode,BatchYearFK,GLPostFlag,Day,FeeAllotFK)values(@FeeAmount,'0','0','83','3','7','0',@TransDate,'','0',@FeeAmount,@FinYear,'FeeDetails','',@BatchYearFK,'0','0',@FeeAllotFK)", con);
                                cmd1.Parameters.AddWithValue("@FeeAmount", FeeAmount);
                                cmd1.Parameters.AddWithValue("@TransDate", feedate);
                                cmd1.Parameters.AddWithValue("@FinYear", finyear);
                                cmd1.Parameters.AddWithValue("@BatchYearFK", batchyear);
                                cmd1.Parameters.AddWithValue("@FeeAllotFK", feepk);
                                cmd1.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            // Second posting pass: ledger 83 allotments with a positive amount whose FeeAllotPK
            // has no positive debit outside ledgers 82 and 84 to 87.
            cmd = new SqlCommand("select distinct app_no,BatchPK,FeeAllotDate,FeeAllotPK from FT_FeeAllot where App_No in (select App_No from Registration where CollegeCode in (@College) group by App_No) and FinYearFK=@FinYear and FeeAmount>0 and LedgerFK='83' and FeeAllotPK not in (select FeeAllotFK from FT_FinDailyTransaction where App_No in (select App_No from Registration where CollegeCode in (@College) group by App_No) and FinYearFK=@FinYear and DebitAmount>0 and LedgerFK not in ('82','84','85','86','87'))", con);
            cmd.Parameters.AddWithValue("@College", college);
            cmd.Parameters.AddWithValue("@FinYear", finyear);
            using (SqlDataAdapter danonfee = new SqlDataAdapter(cmd))
            {
                DataSet dsnonfee = new DataSet();
                danonfee.Fill(dsnonfee);
                if (dsnonfee.Tables[0].Rows.Count > 0)
                {
                    for (int initfee = 0; initfee < dsnonfee.Tables[0].Rows.Count; initfee++)
                    {
                        string appno = dsnonfee.Tables[0].Rows[initfee]["app_no"].ToString();
                        string batchyear = dsnonfee.Tables[0].Rows[initfee]["BatchPK"].ToString();
                        string feedate = dsnonfee.Tables[0].Rows[initfee]["FeeAllotDate"].ToString();
                        string feepk = dsnonfee.Tables[0].Rows[initfee]["FeeAllotPK"].ToString();

                        // Here the amount comes from the allotment row itself, since FeeAllotPK
                        // must match.
                        cmd = new SqlCommand("select FeeAmount from FT_FeeAllot where App_No=@AppNo and FinYearFK=@FinYear and BatchPK=@BatchPK and FeeAllotDate=@FeeAllotDate and FeeAllotPK=@FeeAllotPK ", con);
                        cmd.Parameters.AddWithValue("@AppNo", appno);
                        cmd.Parameters.AddWithValue("@FinYear", finyear);
                        cmd.Parameters.AddWithValue("@BatchPK", batchyear);
                        cmd.Parameters.AddWithValue("@FeeAllotDate", feedate);
                        cmd.Parameters.AddWithValue("@FeeAllotPK", feepk);
                        using (SqlDataAdapter da1 = new SqlDataAdapter(cmd))
                        {
                            DataSet ds1 = new DataSet();
                            da1.Fill(ds1);
                            if (ds1.Tables[0].Rows.Count > 0)
                            {
                                string FeeAmount = ds1.Tables[0].Rows[0]["FeeAmount"].ToString();
                                cmd1 = new SqlCommand("insert into FT_FinDailyTransaction (CreditAmount,ExamMonth,ExamYear,LedgerFK,TransType,VoucherType,VoucherNo,TransDate,Narration,PayMode,DebitAmount,FinYearFK,actual_Remark,TransCode,BatchYearFK,GLPostFlag,Day,FeeAllotFK)values(@FeeAmount,'0','0','83','3','7','0',@TransDate,'','0',@FeeAmount,@FinYear,'FeeDetails','',@BatchYearFK,'0','0',@FeeAllotFK)", con);
                                cmd1.Parameters.AddWithValue("@FeeAmount", FeeAmount);
                                cmd1.Parameters.AddWithValue("@TransDate", feedate);
                                cmd1.Parameters.AddWithValue("@FinYear", finyear);
                                cmd1.Parameters.AddWithValue("@BatchYearFK", batchyear);
                                cmd1.Parameters.AddWithValue("@FeeAllotFK", feepk);
                                cmd1.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            // Any exception stops the remaining passes. Earlier updates, deletes and inserts stay,
            // since each command commits on its own.
            lblerr.Visible = true;
            ErrorLbl.Visible = true;
            ErrorLbl.Text = "Error Occured";
            btnerr.Visible = true;
            btnexit.Visible = true;
            errorbody.Visible = true;
        }
        // Runs after success and after the catch. It hides the panel parts again, so only ErrorLbl
        // stays visible after a failure.
        con.Close();
        btnerr.Visible = false;
        lblerr.Visible = false;
        btnexit.Visible = false;
        errorbody.Visible = false;
    }

    #region  Connection

    /// <summary>
    /// Returns a new opened connection for the caller to close.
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
    /// A one-line Linqconnection.txt is a plain string. Longer files hold an encrypted first line,
    /// which is rewritten with the timeout suffix when it lacks one.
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

    /// <summary>
    /// Reloads the year list for the newly chosen college; when that college has no years, the list
    /// keeps the previous college's items.
    /// </summary>
    protected void ddlCollege_SelectedIndexChanged(object sender, EventArgs e)
    {
        con = GetSqlConnection();
        cmd = new SqlCommand("select Finyearpk,FinYearStart,FinYearEnd from FM_Finyearmaster where CollegeCode=@CollegeCode order by FinYearStart desc", con);
        cmd.Parameters.AddWithValue("@CollegeCode", ddlCollege.SelectedValue);
        using (SqlDataAdapter dfinyear = new SqlDataAdapter(cmd))
        {
            DataSet dsfinyear = new DataSet();
            dfinyear.Fill(dsfinyear);
            if (dsfinyear.Tables[0].Rows.Count > 0)
            {
                ddlFinyear.DataSource = dsfinyear;
                ddlFinyear.DataTextField = "FinYearStart";
                ddlFinyear.DataValueField = "Finyearpk";
                ddlFinyear.DataBind();
            }
        }
        con.Close();
    }
}
