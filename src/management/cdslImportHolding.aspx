<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_cdslImportHolding" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import CDSL Holding</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function hii() {
            if (confirm('The holding of this time is already imported. Import it again?'))
                document.getElementById('Button1').click();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Import CDSL Holding</h3>
        <asp:FileUpload ID="OFDSelectFile" runat="server" />
        <asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" />
        <asp:Button ID="Button1" runat="server" Text="Import Again" OnClick="Button1_Click" style="display:none" />
        <p><asp:Label ID="importstatus" runat="server" /></p>
    </form>
</body>
</html>
