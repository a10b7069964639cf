<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_Frm_ARBETRADES" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import Trades</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function HideShowGrid(which) {
            document.getElementById('divGrid' + which).style.display = '';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import Trades</h3>
        <table>
            <tr><td>File Type</td><td><dxe:ASPxComboBox ID="ComboChooseFile" runat="server" SelectedIndex="0">
                <Items>
                    <dxe:ListEditItem Text="ATIN" Value="0" />
                    <dxe:ListEditItem Text="Aarna" Value="1" />
                    <dxe:ListEditItem Text="INBX" Value="2" />
                    <dxe:ListEditItem Text="DGCX" Value="3" />
                    <dxe:ListEditItem Text="Orient" Value="4" />
                    <dxe:ListEditItem Text="EDF40" Value="5" />
                    <dxe:ListEditItem Text="MCX" Value="6" />
                    <dxe:ListEditItem Text="CQG" Value="7" />
                    <dxe:ListEditItem Text="Stonex" Value="8" />
                    <dxe:ListEditItem Text="Iress" Value="9" />
                    <dxe:ListEditItem Text="Open Trades" Value="10" />
                </Items>
            </dxe:ASPxComboBox></td></tr>
            <tr><td>Mode</td><td><dxe:ASPxComboBox ID="ComboReImpOrDel" runat="server" SelectedIndex="0">
                <Items>
                    <dxe:ListEditItem Text="Import" Value="0" />
                    <dxe:ListEditItem Text="Re-Import" Value="1" />
                    <dxe:ListEditItem Text="Delete" Value="2" />
                </Items>
            </dxe:ASPxComboBox></td></tr>
            <tr><td>Trades File</td><td><asp:FileUpload ID="OFDSelectFile" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" /></td></tr>
        </table>
        <div id="divGrid0" style="display:none"><h4>Imported</h4><dxwgv:ASPxGridView ID="GvImportSummary" runat="server" /></div>
        <div id="divGrid1" style="display:none"><h4>Clients not in the masters</h4><dxwgv:ASPxGridView ID="GvMissingClients" runat="server" /></div>
        <div id="divGrid2" style="display:none"><h4>Products not in the masters</h4><dxwgv:ASPxGridView ID="GvMissingProducts" runat="server" /></div>
    </form>
</body>
</html>
