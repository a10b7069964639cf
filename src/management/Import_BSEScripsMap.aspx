<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_Import_BSEScripsMap" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import Scrip Code Mapping</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function HideShowGrid(which) {
            document.getElementById('divGrid' + which).style.display = '';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import Scrip Code Mapping</h3>
        <asp:FileUpload ID="OFDSelectFile" runat="server" />
        <asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" />
        <div id="divGrid1" style="display:none"><h4>Scrip codes with no product</h4><dxwgv:ASPxGridView ID="GvMissingProducts" runat="server" /></div>
    </form>
</body>
</html>
