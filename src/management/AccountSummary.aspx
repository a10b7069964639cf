<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_AccountSummary" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Account Summary</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript" src="../js/lookup.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Account Summary</h3>
        <asp:RadioButtonList ID="RadioButtonSelect" runat="server" AutoPostBack="true" RepeatDirection="Horizontal"
            OnSelectedIndexChanged="OnSelectedIndexChanged_RadioButtonSelect">
            <asp:ListItem Text="All" Value="A" Selected="True" />
            <asp:ListItem Text="Specific" Value="S" />
        </asp:RadioButtonList>
        <asp:TextBox ID="txtAccountName" runat="server" />
        <asp:HiddenField ID="txtAccountName_hidden" runat="server" />
        <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
        <dxwgv:ASPxGridView ID="AccountGroup" runat="server" DataSourceID="SqlDsAccountGroup" KeyFieldName="MainAccount_ReferenceID"
            OnHtmlFooterCellPrepared="AccountGroup_OnHtmlFooterCellPrepared" OnHtmlEditFormCreated="AccountGroup_HtmlEditFormCreated"
            OnRowValidating="AccountGroup_RowValidating" OnRowUpdating="AccountGroup_RowUpdating" OnRowInserting="AccountGroup_RowInserting"
            OnParseValue="AccountGroup_ParseValue" OnStartRowEditing="AccountGroup_StartRowEditing">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="AccountName" Caption="Account" ReadOnly="true" />
                <dxwgv:GridViewDataTextColumn FieldName="AccountCode" Caption="Code" ReadOnly="true" />
                <dxwgv:GridViewDataTextColumn FieldName="openingDR" Caption="Opening Dr" />
                <dxwgv:GridViewDataTextColumn FieldName="openingCR" Caption="Opening Cr" />
                <dxwgv:GridViewCommandColumn Caption=" " EditButton-Visible="true" NewButton-Visible="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="SqlDsAccountGroup" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>" />
    </form>
</body>
</html>
