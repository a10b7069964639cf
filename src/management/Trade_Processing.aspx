<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_Trade_Processing" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Trade Processing</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Trade Processing</h3>
        <p>Processes the trades of the last settlement.</p>
        <dxe:ASPxComboBox ID="cmb" runat="server" ClientInstanceName="cmb" ClientVisible="false" OnCallback="cmb_Callback" OnCustomJSProperties="cmb_CustomJSProperties"
            ClientSideEvents-EndCallback="function(s,e){document.getElementById('result').innerHTML=s.cpretValue||'';}" />
        <input type="button" value="Process" onclick="window.cmb.PerformCallback('process')" />
        <div id="result"></div>
    </form>
</body>
</html>
