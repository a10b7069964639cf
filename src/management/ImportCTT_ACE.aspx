<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_ImportCTT_ACE" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import CTT File</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import CTT File</h3>
        <table>
            <tr>
                <td>CTT File</td>
                <td><asp:FileUpload ID="MarketStatsSelectFile" runat="server" /></td>
            </tr>
            <tr>
                <td></td>
                <td><asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" /></td>
            </tr>
            <tr id="trYesNo" runat="server">
                <td>Import as closing rates?</td>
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
