<%@ Page Language="C#" %>
<%-- Sign-in stand-in: the larger program's sign-in sets these session values; this page only
     stores what is typed (no password check) and goes to the site's index. --%>
<script runat="server">
    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        Session["usercode"] = txtUserCode.Text.Trim();
        Session["collegecode"] = txtCollegeCodes.Text.Split(',')[0].Trim();
        Session["NewCollegeCode"] = txtCollegeCodes.Text.Trim();
        Response.Redirect("~/src/Index.aspx");
    }
</script>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>Sign in (stand-in)</title></head>
<body>
    <form id="form1" runat="server">
        User code <asp:TextBox ID="txtUserCode" runat="server" /><br />
        College codes, comma-separated <asp:TextBox ID="txtCollegeCodes" runat="server" /><br />
        <asp:Button ID="btnSignIn" runat="server" Text="Sign in" OnClick="btnSignIn_Click" />
    </form>
</body>
</html>
