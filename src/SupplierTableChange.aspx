<%@ Page Language="C#" AutoEventWireup="true" CodeFile="SupplierTableChange.aspx.cs"
    Inherits="SupplierTableChange" EnableEventValidation="false" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <asp:Button ID="btn_update" Text="Update" runat="server" OnClick="btn_update_click" />
    </div>
    </form>
</body>
</html>
