using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Login_Check
{
    protected HtmlForm form1;
    protected Panel Panel1;
    protected LinkButton LinkButton3;
    protected Label Label1;

    protected override void FrameworkInitialize()
    {
        base.FrameworkInitialize();
        Server.ScriptTimeout = 30000000;
        EnableEventValidation = false;
        MaintainScrollPositionOnPostBack = true;
        BuildPage();
    }

    private void BuildPage()
    {
        LinkButton3 = new LinkButton();
        LinkButton3.ID = "LinkButton3";
        LinkButton3.Text = "Logout";
        LinkButton3.Font.Bold = true;
        LinkButton3.Font.Names = new string[] { "Book Antiqua" };
        LinkButton3.Font.Size = FontUnit.Small;
        LinkButton3.ForeColor = Color.White;
        LinkButton3.CausesValidation = false;
        LinkButton3.Click += new EventHandler(lb2_Click);

        Panel1 = new Panel();
        Panel1.ID = "Panel1";
        Panel1.BackImageUrl = "~/LogInImage/Top Band-2.jpg";
        Panel1.Attributes["Style"] = "left: 0px;\r\n        position: absolute; height: 25px; top:2px; width: 1005px";
        Panel1.Controls.Add(LinkButton3);
        Panel1.Controls.Add(new LiteralControl("\r\n    "));

        Label1 = new Label();
        Label1.ID = "Label1";
        Label1.Text = "User is already Logged On. Unable to continue";
        Label1.Font.Bold = true;
        Label1.Font.Names = new string[] { "Book Antiqua" };
        Label1.Font.Size = FontUnit.XXLarge;
        Label1.ForeColor = Color.Red;

        form1 = new HtmlForm();
        form1.ID = "form1";
        form1.Controls.Add(new LiteralControl("<br />\r\n    "));
        form1.Controls.Add(Panel1);
        form1.Controls.Add(new LiteralControl("\r\n    <br />\r\n        "));
        form1.Controls.Add(Label1);
        form1.Controls.Add(new LiteralControl("\r\n    "));

        HtmlHead head = new HtmlHead("head");
        head.Controls.Add(new HtmlTitle());

        Controls.Add(new LiteralControl("\r\n\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n"));
        Controls.Add(head);
        Controls.Add(new LiteralControl("\r\n<body>\r\n    "));
        Controls.Add(form1);
        Controls.Add(new LiteralControl("\r\n</body>\r\n</html>\r\n"));
    }
}
