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
        form1.Controls.Add(new LiteralControl("\r\n    </div>\r\n    "));

        HtmlHead head = new HtmlHead("head");
        head.Controls.Add(new HtmlTitle());

        Controls.Add(new LiteralControl("\r\n\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n"));
        Controls.Add(head);
        Controls.Add(new LiteralControl("\r\n<body>\r\n    "));
        Controls.Add(form1);
        Controls.Add(new LiteralControl("\r\n</body>\r\n</html>\r\n"));
    }
}
