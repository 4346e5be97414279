<%@ Page Language="C#" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>College ERP</title></head>
<body>
    <ul>
        <li><a href="Login_Check.aspx">Login check</a></li>
        <li><a href="TimeTableStaffCodeUpdate.aspx">Staff code update</a></li>
        <li><a href="UpdateFeeallotanddailytrans.aspx">Fee allotment and daily transactions</a></li>
        <li><a href="UpdateFeecategoryandFinyear.aspx">Fee category and finance year</a></li>
        <li><a href="BarCode.aspx">Item barcodes</a></li>
        <li><a href="SupplierTableChange.aspx">Supplier table change</a></li>
        <li><a href="UpdateNewRollNo.aspx">New roll numbers</a></li>
    </ul>
</body>
</html>
