<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_frmProductComDerivativeRates" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Commodity Daily Rates</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lblCaption" runat="server" /></h3>
        <asp:HiddenField ID="hdnProductID" runat="server" />
        <table>
            <tr>
                <td>Expiry</td>
                <td><asp:DropDownList ID="ddExpDt" runat="server" /></td>
                <td>From</td>
                <td><dxe:ASPxDateEdit ID="fromdate" runat="server" /></td>
                <td>To</td>
                <td><dxe:ASPxDateEdit ID="ToDate" runat="server" /></td>
                <td><asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" /></td>
            </tr>
        </table>
        <dxwgv:ASPxGridView ID="grdDailyStatDetails" runat="server" OnHtmlRowCreated="grdDailyStatDetails_HtmlRowCreated">
            <Columns>
                <dxwgv:GridViewDataDateColumn FieldName="DailyStat_EffectiveDate" Caption="Date" PropertiesDateEdit-DisplayFormatString="dd MMM yyyy" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_Open" Caption="Open" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_High" Caption="High" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_Low" Caption="Low" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_Close" Caption="Close" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_SettlementPrice" Caption="Settlement Price" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_TradedQuantity" Caption="Traded Quantity" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_TradedValue" Caption="Traded Value" />
            </Columns>
        </dxwgv:ASPxGridView>
    </form>
</body>
</html>
