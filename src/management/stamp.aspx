<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_stamp" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Stamp Duty Rate</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript" src="../js/lookup.js"></script>
    <script type="text/javascript" src="../js/rates.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Stamp Duty Rate</h3>
        <table>
            <tr><td>Company</td><td colspan="3"><dxe:ASPxComboBox ID="ddlcmpname" runat="server" ClientInstanceName="ddlcmpname" DataSourceID="CompanyDataSource" TextField="cmp_Name" ValueField="cmp_internalId" /></td></tr>
            <tr id="trSegment"><td>Segment</td><td colspan="3"><dxe:ASPxComboBox ID="ddlsegment" runat="server" ClientInstanceName="ddlsegment" DataSourceID="SegmentDataSource" TextField="Segment" ValueField="exch_internalId" /></td></tr>
            <tr><td>State</td><td colspan="3"><dxe:ASPxComboBox ID="ddlstate" runat="server" ClientInstanceName="ddlstate" DataSourceID="StateDataSource" TextField="state_name" ValueField="state_id" OnDataBound="ddlstate_DataBound" /></td></tr>
            <tr><td>Applicable From</td><td colspan="3"><dxe:ASPxDateEdit ID="Dateedit" runat="server" /></td></tr>
            <tr><td>Charge Group</td><td colspan="3"><asp:TextBox ID="txtGroup" runat="server" /><asp:TextBox ID="txtGroup_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td>Calculation Basis</td><td colspan="3"><dxe:ASPxComboBox ID="ddlcalbasis" runat="server" ClientInstanceName="ddlcalbasis" ClientSideEvents-SelectedIndexChanged="function(s,e){OnSegmentChanged(ddlsegment.GetText(),s.GetText());}"><Items><dxe:ListEditItem Text="Market Turnover" Value="Market Turnover" /><dxe:ListEditItem Text="Contract Value" Value="Contract Value" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td></td><td>Rate</td><td>Minimum</td><td>Maximum</td></tr>
            <tr><td>Client Delivery</td><td><asp:TextBox ID="txtceldel" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmincldel" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxcldel" runat="server" Width="70" /></td></tr>
            <tr><td>Client Square-off</td><td><asp:TextBox ID="txtrateclsqr" runat="server" Width="70" /></td><td><asp:TextBox ID="txtminclsqr" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxclsqr" runat="server" Width="70" /></td></tr>
            <tr><td>Pro Delivery</td><td><asp:TextBox ID="txtprodel" runat="server" Width="70" /></td><td><asp:TextBox ID="txtminprodel" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxprodel" runat="server" Width="70" /></td></tr>
            <tr><td>Pro Square-off</td><td><asp:TextBox ID="txtprosqr" runat="server" Width="70" /></td><td><asp:TextBox ID="txtminprosqr" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxprosqr" runat="server" Width="70" /></td></tr>
            <tr><td>Contract Slab (multiple, amount)</td><td><asp:TextBox ID="txtmslab" runat="server" Width="70" /></td><td><asp:TextBox ID="txtamtslab" runat="server" Width="70" /></td><td></td></tr>
            <tr><td>Contract Duty (min, max)</td><td><asp:TextBox ID="txtmincntr" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxcntr" runat="server" Width="70" /></td><td></td></tr>
            <tr><td>Square-off Slab (multiple, amount)</td><td><asp:TextBox ID="TxtSqrOffSlab" runat="server" Width="70" /></td><td><asp:TextBox ID="TxtAmtPerSqrOffSlab" runat="server" Width="70" /></td><td></td></tr>
            <tr><td>Square-off Duty (min, max)</td><td><asp:TextBox ID="TxtMinSqrOffDuty" runat="server" Width="70" /></td><td><asp:TextBox ID="TxtMaxSqrOffDuty" runat="server" Width="70" /></td><td></td></tr>
            <tbody id="trFutures">
            <tr><td>Client Futures</td><td><asp:TextBox ID="txtratecfuture" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmincfuture" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxcfuture" runat="server" Width="70" /></td></tr>
            <tr><td>Pro Futures</td><td><asp:TextBox ID="txtratepfuture" runat="server" Width="70" /></td><td><asp:TextBox ID="txtminpfuture" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxpfuture" runat="server" Width="70" /></td></tr>
            </tbody>
            <tbody id="trOptions">
            <tr><td>Client Options</td><td><asp:TextBox ID="txtratecoption" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmincoption" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxcoption" runat="server" Width="70" /></td></tr>
            <tr><td>Pro Options</td><td><asp:TextBox ID="txtratepoption" runat="server" Width="70" /></td><td><asp:TextBox ID="txtminpoption" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxpoption" runat="server" Width="70" /></td></tr>
            <tr><td>Client Future Spread</td><td><asp:TextBox ID="txtratecfo" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmincfo" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxcfo" runat="server" Width="70" /></td></tr>
            <tr><td>Pro Future Spread</td><td><asp:TextBox ID="txtratepfo" runat="server" Width="70" /></td><td><asp:TextBox ID="txtminpfo" runat="server" Width="70" /></td><td><asp:TextBox ID="txtmaxpfo" runat="server" Width="70" /></td></tr>
            </tbody>
            <tbody id="trBasis">
                <tr id="trBasisMarket"><td>Option / Spread Basis</td><td><dxe:ASPxComboBox ID="ddlbasis" runat="server" ClientInstanceName="ddlbasis"><Items><dxe:ListEditItem Text="Premium" Value="Premium" /><dxe:ListEditItem Text="Strike" Value="Strike" /></Items></dxe:ASPxComboBox></td><td><dxe:ASPxComboBox ID="ddlfinalbasis" runat="server" ClientInstanceName="ddlfinalbasis"><Items><dxe:ListEditItem Text="Strike" Value="Strike" /><dxe:ListEditItem Text="Premium" Value="Premium" /></Items></dxe:ASPxComboBox></td><td></td></tr>
                <tr id="trBasisOther" style="display:none"><td>Option / Spread Basis</td><td><dxe:ASPxComboBox ID="ddlbasismod1" runat="server" ClientInstanceName="ddlbasismod1"><Items><dxe:ListEditItem Text="Premium" Value="Premium" /><dxe:ListEditItem Text="Strike" Value="Strike" /></Items></dxe:ASPxComboBox></td><td><dxe:ASPxComboBox ID="ddlfinalbasismod1" runat="server" ClientInstanceName="ddlfinalbasismod1"><Items><dxe:ListEditItem Text="Strike" Value="Strike" /><dxe:ListEditItem Text="Premium" Value="Premium" /></Items></dxe:ASPxComboBox></td><td></td></tr>
            </tbody>
            <tr><td>Service Tax Applicable</td><td colspan="3"><dxe:ASPxComboBox ID="ddltaxapp" runat="server" ClientInstanceName="ddltaxapp" ClientSideEvents-SelectedIndexChanged="function(s,e){TaxChanged();}"><Items><dxe:ListEditItem Text="Yes" Value="Yes" /><dxe:ListEditItem Text="No" Value="No" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Applicable For</td><td colspan="3"><dxe:ASPxComboBox ID="ddlcharge" runat="server" ClientInstanceName="ddlcharge" ClientSideEvents-SelectedIndexChanged="function(s,e){ChargeChanged();}"><Items><dxe:ListEditItem Text="All" Value="All" /><dxe:ListEditItem Text="Clients" Value="Clients" /><dxe:ListEditItem Text="None" Value="None" /></Items></dxe:ASPxComboBox></td></tr>
            <tbody id="trAccount">
                <tr><td>Client Account</td><td colspan="3"><dxe:ASPxComboBox ID="ddltransclientmain" runat="server" ClientInstanceName="ddltransclientmain" DataSourceID="MainAccountDataSource" TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" ClientSideEvents-SelectedIndexChanged="function(s,e){MainAccountChanged('AccRel','ddltransclientmain','ddltransclientsub');}" /></td></tr>
                <tr id="tr_ddltransclientsub" style="display:none"><td>Client Sub Account</td><td colspan="3"><dxe:ASPxComboBox ID="ddltransclientsub" runat="server" ClientInstanceName="ddltransclientsub" DataSourceID="AccessDataSourceSubAcc" TextField="SubAccount_Name" ValueField="SubAccount_Code" OnCallback="ddltransclientsub_Callback" /></td></tr>
                <tr><td>Stamp Duty Account</td><td colspan="3"><dxe:ASPxComboBox ID="ddltranchargemain" runat="server" ClientInstanceName="ddltranchargemain" DataSourceID="MainAccountDataSource" TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" ClientSideEvents-SelectedIndexChanged="function(s,e){MainAccountChanged('Trancharge','ddltranchargemain','ddltranchargesub');}" /></td></tr>
                <tr id="tr_ddltranchargesub" style="display:none"><td>Stamp Duty Sub Account</td><td colspan="3"><dxe:ASPxComboBox ID="ddltranchargesub" runat="server" ClientInstanceName="ddltranchargesub" DataSourceID="AccessDataSourceSubAcc" TextField="SubAccount_Name" ValueField="SubAccount_Code" OnCallback="ddltranchargesub_Callback" /></td></tr>
            </tbody>
            <tbody id="trTax"></tbody>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <span id="saveMessage"></span>
        <asp:SqlDataSource ID="CompanyDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select cmp_internalId, cmp_Name from tbl_master_company order by cmp_Name" />
        <asp:SqlDataSource ID="SegmentDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select exch_internalId, isnull((select exh_shortName from tbl_master_exchange where exh_cntId=exch_exchId)+'-'+exch_segmentId, exch_membershipType) as Segment from tbl_master_companyExchange order by exch_internalId" />
        <asp:SqlDataSource ID="StateDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select state_id, state_name from tbl_master_state order by state_name" />
        <asp:SqlDataSource ID="MainAccountDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select MainAccount_AccountCode, MainAccount_Name from Master_MainAccount order by MainAccount_Name" />
        <asp:SqlDataSource ID="AccessDataSourceSubAcc" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select SubAccount_Code, SubAccount_Name from Master_SubAccount where SubAccount_MainAccountCode=@MainAccount order by SubAccount_Name">
            <SelectParameters><asp:Parameter Name="MainAccount" /></SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
