<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_ChargeRate" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Other Charge Rate</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript" src="../js/lookup.js"></script>
    <script type="text/javascript" src="../js/rates.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Other Charge Rate</h3>
        <table>
            <tr><td>Company</td><td><dxe:ASPxComboBox ID="ddlcmpname" runat="server" DataSourceID="CompanyDataSource" TextField="cmp_Name" ValueField="cmp_internalId" /></td></tr>
            <tr id="trSegment"><td>Segment</td><td><dxe:ASPxComboBox ID="ddlsegment" runat="server" DataSourceID="SegmentDataSource" TextField="Segment" ValueField="exch_internalId" /></td></tr>
            <tr><td>Applicable From</td><td><dxe:ASPxDateEdit ID="Dateedit" runat="server" /></td></tr>
            <tr><td>Charge</td><td><dxe:ASPxComboBox ID="ddlchargemaster" runat="server" DataSourceID="ChargeMasterDataSource" TextField="OtherChargeMaster_Name" ValueField="OtherChargeMaster_ID" /></td></tr>
            <tr><td>Rate</td><td><asp:TextBox ID="txtrate" runat="server" /> Slab <asp:DropDownList ID="ddlslab" runat="server" /></td></tr>
            <tr><td>Charge Group</td><td><asp:TextBox ID="txtGroup" runat="server" /><asp:TextBox ID="txtGroup_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td>Service Tax Applicable</td><td><dxe:ASPxComboBox ID="ddltaxapp" runat="server" ClientInstanceName="ddltaxapp" ClientSideEvents-SelectedIndexChanged="function(s,e){TaxChanged();}">
                <Items><dxe:ListEditItem Text="Yes" Value="Yes" /><dxe:ListEditItem Text="No" Value="No" /></Items></dxe:ASPxComboBox></td></tr>
            <tr><td>Applicable For</td><td><dxe:ASPxComboBox ID="ddlcharge" runat="server" ClientInstanceName="ddlcharge" ClientSideEvents-SelectedIndexChanged="function(s,e){ChargeChanged();}">
                <Items><dxe:ListEditItem Text="All" Value="All" /><dxe:ListEditItem Text="Clients" Value="Clients" /><dxe:ListEditItem Text="None" Value="None" /></Items></dxe:ASPxComboBox></td></tr>
            <tbody id="trAccount">
                <tr><td>Client Account</td><td><dxe:ASPxComboBox ID="ddltransclientmain" runat="server" ClientInstanceName="ddltransclientmain" DataSourceID="MainAccountDataSource"
                    TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" ClientSideEvents-SelectedIndexChanged="function(s,e){MainAccountChanged('Trancharge','ddltransclientmain',null);}" /></td></tr>
                <tr><td>Charge Account</td><td><dxe:ASPxComboBox ID="ddlotherchargemain" runat="server" ClientInstanceName="ddlotherchargemain" DataSourceID="MainAccountDataSource"
                    TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" ClientSideEvents-SelectedIndexChanged="function(s,e){MainAccountChanged('AccRel','ddlotherchargemain','ddlotherchargesub');}" /></td></tr>
                <tr id="tr_ddlotherchargesub" style="display:none"><td>Charge Sub Account</td><td><dxe:ASPxComboBox ID="ddlotherchargesub" runat="server" ClientInstanceName="ddlotherchargesub"
                    DataSourceID="AccessDataSourceSubAcc" TextField="SubAccount_Name" ValueField="SubAccount_Code" OnCallback="ddlotherchargesub_Callback" /></td></tr>
            </tbody>
            <tbody id="trTax" style="display:none">
                <tr><td>Service Tax Account</td><td><dxe:ASPxComboBox ID="ddlservtaxmain" runat="server" ClientInstanceName="ddlservtaxmain" DataSourceID="MainAccountDataSource"
                    TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" ClientSideEvents-SelectedIndexChanged="function(s,e){MainAccountChanged('AccUnRel','ddlservtaxmain','ddlservtaxsub');}" /></td></tr>
                <tr id="tr_ddlservtaxsub" style="display:none"><td>Service Tax Sub Account</td><td><dxe:ASPxComboBox ID="ddlservtaxsub" runat="server" ClientInstanceName="ddlservtaxsub"
                    DataSourceID="AccessDataSourceSubAcc" TextField="SubAccount_Name" ValueField="SubAccount_Code" OnCallback="ddlservtaxsub_Callback" /></td></tr>
            </tbody>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <span id="saveMessage"></span>
        <asp:SqlDataSource ID="CompanyDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select cmp_internalId, cmp_Name from tbl_master_company order by cmp_Name" />
        <asp:SqlDataSource ID="SegmentDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select exch_internalId, isnull((select exh_shortName from tbl_master_exchange where exh_cntId=exch_exchId)+'-'+exch_segmentId, exch_membershipType) as Segment from tbl_master_companyExchange order by exch_internalId" />
        <asp:SqlDataSource ID="ChargeMasterDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select OtherChargeMaster_ID, OtherChargeMaster_Name from Master_OtherCharge order by OtherChargeMaster_Name" />
        <asp:SqlDataSource ID="MainAccountDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select MainAccount_AccountCode, MainAccount_Name from Master_MainAccount order by MainAccount_Name" />
        <asp:SqlDataSource ID="AccessDataSourceSubAcc" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select SubAccount_Code, SubAccount_Name from Master_SubAccount where SubAccount_MainAccountCode=@MainAccount order by SubAccount_Name">
            <SelectParameters><asp:Parameter Name="MainAccount" /></SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
