using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class TimeTableStaffCodeUpdate
{
    protected HtmlForm form1;
    protected Label Lbloldstaffcode;
    protected TextBox txtoldstaffcode;
    protected Label Lblnewstaffcode;
    protected TextBox txtnewstaffcode;
    protected Button btn_update;
    protected Label lbl_error;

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
        Lbloldstaffcode = new Label();
        Lbloldstaffcode.ID = "Lbloldstaffcode";
        Lbloldstaffcode.Text = "Old staff code";

        txtoldstaffcode = new TextBox();
        txtoldstaffcode.ID = "txtoldstaffcode";

        Lblnewstaffcode = new Label();
        Lblnewstaffcode.ID = "Lblnewstaffcode";
        Lblnewstaffcode.Text = "New staff code";

        txtnewstaffcode = new TextBox();
        txtnewstaffcode.ID = "txtnewstaffcode";

        btn_update = new Button();
        btn_update.ID = "btn_update";
        btn_update.Text = "Update StaffCode";
        btn_update.Attributes["style"] = "margin-left: 168px";
        btn_update.Width = Unit.Pixel(113);
        btn_update.Click += new EventHandler(btn_update_click);

        lbl_error = new Label();
        lbl_error.ID = "lbl_error";
        lbl_error.Font.Bold = true;
        lbl_error.Attributes["style"] = "color: red;";
        lbl_error.Font.Size = FontUnit.Medium;

        form1 = new HtmlForm();
        form1.ID = "form1";
        form1.Controls.Add(Lbloldstaffcode);
        form1.Controls.Add(new LiteralControl("\r\n                    &nbsp;\r\n                    "));
        form1.Controls.Add(txtoldstaffcode);
        form1.Controls.Add(new LiteralControl("\r\n                 </td>\r\n            </tr>\r\n           <tr>\r\n              <td>\r\n                 "));
        form1.Controls.Add(Lblnewstaffcode);
        form1.Controls.Add(new LiteralControl("\r\n                "));
        form1.Controls.Add(txtnewstaffcode);
        form1.Controls.Add(new LiteralControl("\r\n              </td>\r\n        </tr>\r\n        <tr>\r\n           <td>\r\n                "));
        form1.Controls.Add(btn_update);
        form1.Controls.Add(new LiteralControl("\r\n        </tr>\r\n        </table>\r\n       </center>\r\n        <center>\r\n\r\n                 "));
        form1.Controls.Add(lbl_error);
        form1.Controls.Add(new LiteralControl("\r\n          </center>\r\n       </div>\r\n    </div>\r\n    "));

        HtmlHead head = new HtmlHead("head");
        head.Controls.Add(new HtmlTitle());

        Controls.Add(new LiteralControl("\r\n\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n"));
        Controls.Add(new LiteralControl("\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n"));
        Controls.Add(head);
        Controls.Add(new LiteralControl("\r\n<body>\r\n    "));
        Controls.Add(form1);
        Controls.Add(new LiteralControl("\r\n</body>\r\n</html>\r\n"));
    }
}
