<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_FOExch_Product_Details" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>F&amp;O Product Details</title>
    <script type="text/javascript">
        function OnMoreInfoClick(id, from, to) {
            alert('Charts of product ' + id + ' from ' + from + ' to ' + to);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td id="tdPN" runat="server"></td></tr>
        </table>
        <table id="tblShowDt" runat="server">
            <tr runat="server">
                <td runat="server">Expiry</td>
                <td runat="server"><asp:DropDownList ID="ddListExpDt" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddListExpDt_SelectedIndexChanged" /></td>
                <td runat="server">Strike Price</td>
                <td runat="server"><asp:DropDownList ID="ddListStrickPrice" runat="server"><asp:ListItem>--Select Strike Price--</asp:ListItem></asp:DropDownList></td>
            </tr>
            <tr runat="server">
                <td runat="server">From</td>
                <td runat="server"><dxe:ASPxDateEdit ID="fromdate" runat="server" /></td>
                <td runat="server">To</td>
                <td runat="server"><dxe:ASPxDateEdit ID="ToDate" runat="server" /></td>
                <td runat="server">
                    <asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" />
                    <input type="button" id="imgBtnCharts" runat="server" value="Charts" />
                </td>
            </tr>
        </table>
        <dxwgv:ASPxGridView ID="grdExchDetails" runat="server" ClientInstanceName="grdExchDetails" KeyFieldName="Equity_SeriesID"
            OnRowInserting="grdExchDetails_RowInserting" OnRowUpdating="grdExchDetails_RowUpdating"
            OnCustomCallback="grdExchDetails_CustomCallback" OnCellEditorInitialize="grdExchDetails_CellEditorInitialize">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="Equity_TickerSymbol" Caption="Ticker Symbol" />
                <dxwgv:GridViewDataComboBoxColumn FieldName="Equity_FOIdentifier" Caption="FO Identifier" />
                <dxwgv:GridViewDataComboBoxColumn FieldName="Equity_Series" Caption="Series" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_StrikePrice" Caption="Strike Price" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_TradingLot" Caption="Trading Lot" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_TradingUOM" Caption="Trading UOM" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_DeliveryLot" Caption="Delivery Lot" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_DeliveryUOM" Caption="Delivery UOM" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_PriceUnits" Caption="Price Units" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_PriceUOM" Caption="Price UOM" />
                <dxwgv:GridViewDataDateColumn FieldName="Equity_EffectUntil" Caption="Expiry" PropertiesDateEdit-DisplayFormatString="dd MMM yyyy" />
                <dxwgv:GridViewCommandColumn Caption=" " EditButton-Visible="true" NewButton-Visible="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <dxwgv:ASPxGridView ID="grdCropActionDetails" runat="server">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="CorporateAction_Type" Caption="Action" />
                <dxwgv:GridViewDataTextColumn FieldName="CorporateAction_Ratio" Caption="Ratio" />
                <dxwgv:GridViewDataDateColumn FieldName="CorporateAction_RecordDate" Caption="Record Date" PropertiesDateEdit-DisplayFormatString="dd MMM yyyy" />
                <dxwgv:GridViewDataDateColumn FieldName="CorporateAction_ExDate" Caption="Ex Date" PropertiesDateEdit-DisplayFormatString="dd MMM yyyy" />
                <dxwgv:GridViewDataTextColumn FieldName="CorporateAction_Remarks" Caption="Remarks" />
            </Columns>
        </dxwgv:ASPxGridView>
        <dxwgv:ASPxGridView ID="grdDailyStatDetails" runat="server">
            <Columns>
                <dxwgv:GridViewDataDateColumn FieldName="DailyStat_DateTime" Caption="Date" PropertiesDateEdit-DisplayFormatString="dd MMM yyyy" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_TickerSymbol" Caption="Ticker Symbol" />
                <dxwgv:GridViewDataTextColumn FieldName="Equity_StrikePrice" Caption="Strike Price" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_Open" Caption="Open" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_High" Caption="High" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_Low" Caption="Low" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_Close" Caption="Close" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_SettlementPrice" Caption="Settlement Price" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_OpenInterest" Caption="Open Interest" />
                <dxwgv:GridViewDataTextColumn FieldName="DailyStat_TradedQuantity" Caption="Traded Quantity" />
            </Columns>
        </dxwgv:ASPxGridView>
    </form>
</body>
</html>
