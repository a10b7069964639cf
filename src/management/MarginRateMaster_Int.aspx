<%@ Page Language="C#" AutoEventWireup="true" Inherits="Management_MarginRateMaster_Int" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView.Export" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Margin Rates</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function Changestatus(id) {
            document.getElementById('changeMessage').innerHTML = 'Margin rate ' + id + ' chosen for change.';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Margin Rates</h3>
        <input type="button" value="Show Filter" onclick="grid.PerformCallback('s')" />
        <input type="button" value="All Records" onclick="grid.PerformCallback('All')" />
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
        <div id="changeMessage"></div>
        <dxwgv:ASPxGridView ID="grid" runat="server" ClientInstanceName="grid" KeyFieldName="ComDailyMarginRates_ID"
            OnCustomCallback="grid_CustomCallback" OnRowDeleting="grid_RowDeleting"
            OnHtmlRowCreated="grid_HtmlRowCreated" OnCommandButtonInitialize="grid_CommandButtonInitialize">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="ComDailyMarginRates_ID" Caption="Id" />
                <dxwgv:GridViewDataTextColumn FieldName="AssetName" Caption="Asset" />
                <dxwgv:GridViewDataTextColumn FieldName="ExchangeName" Caption="Exchange" />
                <dxwgv:GridViewDataTextColumn FieldName="ExpiryFrom" Caption="From" />
                <dxwgv:GridViewDataTextColumn FieldName="ExpiryTo" Caption="To" />
                <dxwgv:GridViewDataTextColumn FieldName="Basis" Caption="Basis" />
                <dxwgv:GridViewDataTextColumn FieldName="InitialMargin" Caption="Initial Margin" />
                <dxwgv:GridViewDataTextColumn FieldName="ExposureMargin" Caption="Exposure Margin" />
                <dxwgv:GridViewDataTextColumn FieldName="AddLongMargin" Caption="Add. Long Margin" />
                <dxwgv:GridViewDataTextColumn FieldName="AddShortMargin" Caption="Add. Short Margin" />
                <dxwgv:GridViewDataTextColumn FieldName="ExpIntRate" Caption="Exp. Int. Rate" />
                <dxwgv:GridViewDataTextColumn FieldName="Libor" Caption="Libor" />
                <dxwgv:GridViewDataTextColumn FieldName="CurrencyName" Caption="Currency" />
                <dxwgv:GridViewDataTextColumn Caption="Status">
                    <DataItemTemplate>Change</DataItemTemplate>
                </dxwgv:GridViewDataTextColumn>
                <dxwgv:GridViewCommandColumn Caption=" " DeleteButton-Visible="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="grid" />
    </form>
</body>
</html>
