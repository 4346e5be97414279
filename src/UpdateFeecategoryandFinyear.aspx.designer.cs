using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class UpdateFeecategoryandFinyear
{
    protected HtmlForm form1;
    protected DropDownList ddlCollege;
    protected DropDownList ddlFinyear;
    protected Button btnFeeCode;
    protected Label ErrorLbl;
    protected HtmlGenericControl errorbody;
    protected Label lblerr;
    protected Button btnerr;
    protected Button btnexit;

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
        ddlCollege = new DropDownList();
        ddlCollege.ID = "ddlCollege";
        ddlCollege.AutoPostBack = true;
        ddlCollege.SelectedIndexChanged += new EventHandler(ddlCollege_SelectedIndexChanged);

        ddlFinyear = new DropDownList();
        ddlFinyear.ID = "ddlFinyear";

        btnFeeCode = new Button();
        btnFeeCode.ID = "btnFeeCode";
        btnFeeCode.Text = "UpdateFeeCode";
        btnFeeCode.Click += new EventHandler(btnFeeCode_Click);

        ErrorLbl = new Label();
        ErrorLbl.ID = "ErrorLbl";
        ErrorLbl.ForeColor = Color.Red;
        ErrorLbl.Visible = false;

        lblerr = new Label();
        lblerr.ID = "lblerr";

        btnerr = new Button();
        btnerr.ID = "btnerr";
        btnerr.Text = "Ok";

        btnexit = new Button();
        btnexit.ID = "btnexit";
        btnexit.Text = "Exit";

        errorbody = new HtmlGenericControl("div");
        errorbody.ID = "errorbody";
        errorbody.Visible = false;
        errorbody.Controls.Add(lblerr);
        errorbody.Controls.Add(new LiteralControl("\r\n        "));
        errorbody.Controls.Add(btnerr);
        errorbody.Controls.Add(new LiteralControl("\r\n        "));
        errorbody.Controls.Add(btnexit);

        form1 = new HtmlForm();
        form1.ID = "form1";
        form1.Controls.Add(new LiteralControl("\r\n    <div>\r\n        "));
        form1.Controls.Add(ddlCollege);
        form1.Controls.Add(new LiteralControl("\r\n        "));
        form1.Controls.Add(ddlFinyear);
        form1.Controls.Add(new LiteralControl("\r\n        "));
        form1.Controls.Add(btnFeeCode);
        form1.Controls.Add(new LiteralControl("\r\n        "));
        form1.Controls.Add(ErrorLbl);
        form1.Controls.Add(new LiteralControl("\r\n    </div>\r\n    "));
        form1.Controls.Add(errorbody);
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
