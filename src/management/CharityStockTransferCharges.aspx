<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_IPFTCharge" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView.Export" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>IPFT Charges</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>IPFT Charges</h3>
        <asp:Button ID="btnFilter" runat="server" Text="Search" OnClick="btnSearch" />
        <input type="button" value="Refresh" onclick="IPFTGrid.PerformCallback('')" />
        Export
        <dxe:ASPxComboBox ID="cmbExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
            <Items>
                <dxe:ListEditItem Text="Select" Value="0" />
                <dxe:ListEditItem Text="PDF" Value="1" />
                <dxe:ListEditItem Text="XLS" Value="2" />
                <dxe:ListEditItem Text="RTF" Value="3" />
                <dxe:ListEditItem Text="CSV" Value="4" />
            </Items>
        </dxe:ASPxComboBox>
        <dxwgv:ASPxGridView ID="IPFTGrid" runat="server" ClientInstanceName="IPFTGrid" DataSourceID="IPFTDataSource" KeyFieldName="IPFTCharge_ID"
            OnCustomCallback="IPFTGrid_CustomCallback" OnCustomJSProperties="IPFTGrid_CustomJSProperties1"
            OnCommandButtonInitialize="IPFTGrid_CommandButtonInitialize">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="cmp_Name" Caption="Company" ReadOnly="true" />
                <dxwgv:GridViewDataTextColumn FieldName="ddd" Caption="Segment" ReadOnly="true" />
                <dxwgv:GridViewDataTextColumn FieldName="r" Caption="Charge Group" ReadOnly="true" />
                <dxwgv:GridViewDataTextColumn FieldName="IPFTCharge_Rate" Caption="Rate" />
                <dxwgv:GridViewDataTextColumn FieldName="IPFTCharge_RateOPT" Caption="Rate (Options)" />
                <dxwgv:GridViewDataTextColumn FieldName="IPFTCharge_STApplicable" Caption="Service Tax" />
                <dxwgv:GridViewDataTextColumn FieldName="IPFTCharge_ApplicableFor" Caption="Applicable For" />
                <dxwgv:GridViewDataTextColumn FieldName="IPFTCharge_DateFrom" Caption="From" />
                <dxwgv:GridViewDataTextColumn FieldName="IPFTCharge_DateTo" Caption="To" />
                <dxwgv:GridViewCommandColumn Caption=" " EditButton-Visible="true" DeleteButton-Visible="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="IPFTDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            UpdateCommand="update Config_IPFTCharge set IPFTCharge_Rate=@IPFTCharge_Rate, IPFTCharge_RateOPT=@IPFTCharge_RateOPT, IPFTCharge_STApplicable=@IPFTCharge_STApplicable, IPFTCharge_ApplicableFor=@IPFTCharge_ApplicableFor, IPFTCharge_DateFrom=@IPFTCharge_DateFrom, IPFTCharge_DateTo=@IPFTCharge_DateTo where IPFTCharge_ID=@IPFTCharge_ID"
            DeleteCommand="delete from Config_IPFTCharge where IPFTCharge_ID=@IPFTCharge_ID" />
        <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="IPFTGrid" />
    </form>
</body>
</html>
