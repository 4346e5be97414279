using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class UpdateFeeallotanddailytrans
{
    protected HtmlForm form1;
    protected Button btn_update;
    protected Button update;
    protected Button dalroniaUpdate;
    protected Label lbllastrcpt;
    protected TextBox TextBox1;
    protected TextBox TextBox2;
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
        btn_update = new Button();
        btn_update.ID = "btn_update";
        btn_update.Text = "Update";
        btn_update.Click += new EventHandler(btn_update_click);

        update = new Button();
        update.ID = "update";
        update.Text = "Update negative";
        update.Click += new EventHandler(update_click);

        dalroniaUpdate = new Button();
        dalroniaUpdate.ID = "dalroniaUpdate";
        dalroniaUpdate.Text = "dalroniaUpdate transaction";
        dalroniaUpdate.Click += new EventHandler(update1_click);

        lbllastrcpt = new Label();
        lbllastrcpt.ID = "lbllastrcpt";
        lbllastrcpt.Visible = false;

        TextBox1 = new TextBox();
        TextBox1.ID = "TextBox1";

        TextBox2 = new TextBox();
        TextBox2.ID = "TextBox2";

        lblerr = new Label();
        lblerr.ID = "lblerr";

        btnerr = new Button();
        btnerr.ID = "btnerr";
        btnerr.Text = "Ok";
        btnerr.Click += new EventHandler(btnerr_Click);

        btnexit = new Button();
        btnexit.ID = "btnexit";
        btnexit.Text = "Exit";
        btnexit.Click += new EventHandler(btnexit_Click);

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
        form1.Controls.Add(new LiteralControl("\r\n    <div>\r\n    "));
        form1.Controls.Add(btn_update);
        form1.Controls.Add(new LiteralControl("\r\n     "));
        form1.Controls.Add(update);
        form1.Controls.Add(new LiteralControl("\r\n      "));
        form1.Controls.Add(dalroniaUpdate);
        form1.Controls.Add(new LiteralControl("\r\n       "));
        form1.Controls.Add(lbllastrcpt);
        form1.Controls.Add(new LiteralControl("\r\n       From "));
        form1.Controls.Add(TextBox1);
        form1.Controls.Add(new LiteralControl("\r\n       To "));
        form1.Controls.Add(TextBox2);
        form1.Controls.Add(new LiteralControl("\r\n    </div>\r\n    "));
        form1.Controls.Add(errorbody);
        form1.Controls.Add(new LiteralControl("\r\n    "));

        HtmlHead head = new HtmlHead("head");
        head.Controls.Add(new HtmlTitle());

        Controls.Add(new LiteralControl("\r\n\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n"));
        Controls.Add(head);
        Controls.Add(new LiteralControl("\r\n<body>\r\n    "));
        Controls.Add(form1);
        Controls.Add(new LiteralControl("\r\n</body>\r\n</html>\r\n"));
    }
}
