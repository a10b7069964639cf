<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_frm_NSEFOOrders" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import NSE F&amp;O Orders</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import NSE F&amp;O Orders</h3>
        <table>
            <tr>
                <td>Orders File</td>
                <td><asp:FileUpload ID="MarketStatsSelectFile" runat="server" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" /></td>
            </tr>
            <tr id="trYesNo" runat="server">
                <td>Import the file again?</td>
                <td>
                    <asp:Button ID="btnYes" runat="server" Text="Yes" OnClick="btnYes_Click" />
                    <asp:Button ID="btnNo" runat="server" Text="No" OnClick="btnNo_Click" />
                </td>
            </tr>
        </table>
        <asp:HiddenField ID="hdfname" runat="server" />
    </form>
</body>
</html>
