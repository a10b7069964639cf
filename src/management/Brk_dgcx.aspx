<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_Brk_dgcx" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DGCX Brokerage Setups</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript" src="../js/lookup.js"></script>
    <script type="text/javascript">
        function CheckCompany() {
            CallServer('Segment~' + cmbCompany.GetValue(), '');
        }
        function ReceiveServerData(result, context) {
            document.getElementById('segmentMessage').innerHTML = result == 'Segment~N'
                ? 'The company has no exchange segments.' : 'The company has exchange segments.';
        }
        function CallGroup() {
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>DGCX Brokerage Setups</h3>
        <table>
            <tr>
                <td>Company</td>
                <td>
                    <dxe:ASPxComboBox ID="cmbCompany" runat="server" ClientInstanceName="cmbCompany" DataSourceID="CompanyDataSource"
                        TextField="cmp_Name" ValueField="cmp_internalId" ClientSideEvents-SelectedIndexChanged="function(s,e){CheckCompany();}" />
                    <span id="segmentMessage"></span>
                </td>
            </tr>
            <tr>
                <td>Segment</td>
                <td><dxe:ASPxComboBox ID="ddlsegment" runat="server" ClientInstanceName="ddlsegment" DataSourceID="SegmentDataSource"
                    TextField="Segment" ValueField="exch_internalId" /></td>
            </tr>
            <tr>
                <td>Customer</td>
                <td><asp:TextBox ID="txtCustomer" runat="server" /><asp:TextBox ID="txtCustomer_hidden" runat="server" style="display:none" /></td>
            </tr>
            <tr>
                <td>Group</td>
                <td><asp:TextBox ID="txtGroup" runat="server" /><asp:TextBox ID="txtGroup_hidden" runat="server" style="display:none" /></td>
            </tr>
            <tr>
                <td>Broker</td>
                <td><asp:TextBox ID="txtBroker" runat="server" /><asp:TextBox ID="txtBroker_hidden" runat="server" style="display:none" /></td>
            </tr>
            <tr>
                <td></td>
                <td><input type="button" value="Show" onclick="BrokerageMainGrid.PerformCallback('')" /></td>
            </tr>
        </table>
        <asp:HiddenField ID="hd1" runat="server" />
        <dxwgv:ASPxGridView ID="BrokerageMainGrid" runat="server" ClientInstanceName="BrokerageMainGrid" DataSourceID="BrokerageDataSource"
            KeyFieldName="BrokerageMain_ID" OnCustomCallback="BrokerageMainGrid_CustomCallback" OnRowDeleting="BrokerageMainGrid_RowDeleting"
            OnCommandButtonInitialize="BrokerageMainGrid_CommandButtonInitialize">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="Segment" Caption="Segment" />
                <dxwgv:GridViewDataTextColumn FieldName="BrokerageMain_FromDate" Caption="From" />
                <dxwgv:GridViewDataTextColumn FieldName="BrokerageMain_UntilDate" Caption="Until" />
                <dxwgv:GridViewCommandColumn Caption=" " DeleteButton-Visible="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="BrokerageDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select 'x' as Segment, 0 as BrokerageMain_ID, '' as BrokerageMain_FromDate, '' as BrokerageMain_UntilDate where 1=0" />
        <asp:SqlDataSource ID="CompanyDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select cmp_internalId, cmp_Name from tbl_master_company order by cmp_Name" />
        <asp:SqlDataSource ID="SegmentDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select exch_internalId, (select exh_shortName from tbl_master_exchange where exh_cntId=exch_exchId)+'-'+exch_segmentId as Segment from tbl_master_companyExchange where exch_compId=@CompanyID and exch_exchId is not null order by exch_internalId">
            <SelectParameters>
                <asp:SessionParameter Name="CompanyID" SessionField="LastCompany" />
            </SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
