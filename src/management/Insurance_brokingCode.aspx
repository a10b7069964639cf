<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_insurance_brokingCode" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Brokerage Codes</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Brokerage Codes</h3>
        <dxwgv:ASPxGridView ID="GridBrokerageCode" runat="server" ClientInstanceName="GridBrokerageCode" DataSourceID="BrokerageCodeDataSource"
            KeyFieldName="Id" OnRowValidating="GridBrokerageCode_RowValidating" OnRowInserting="GridBrokerageCode_RowInserting"
            OnRowUpdating="GridBrokerageCode_RowUpdating" OnCellEditorInitialize="GridBrokerageCode_CellEditorInitialize">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="Code" Caption="Brokerage Code" />
                <dxwgv:GridViewDataComboBoxColumn FieldName="ParentBranch" Caption="Parent Branch" PropertiesComboBox-DataSourceID="BranchDataSource"
                    PropertiesComboBox-TextField="branch_description" PropertiesComboBox-ValueField="branch_id" />
                <dxwgv:GridViewCommandColumn Caption=" " EditButton-Visible="true" NewButton-Visible="true" />
            </Columns>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="BrokerageCodeDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select BrokerageCode_ID as Id, BrokerageCode_Code as Code, BrokerageCode_ParentBranch as ParentBranch from tbl_master_contactBrokerageCode where BrokerageCode_ContactID=@ContactID order by BrokerageCode_ID"
            InsertCommand="insert into tbl_master_contactBrokerageCode (BrokerageCode_ContactID, BrokerageCode_Code, BrokerageCode_ParentBranch) values (@ContactID, @Code, @ParentBranch)"
            UpdateCommand="update tbl_master_contactBrokerageCode set BrokerageCode_Code=@Code, BrokerageCode_ParentBranch=@ParentBranch where BrokerageCode_ID=@Id">
            <SelectParameters><asp:SessionParameter Name="ContactID" SessionField="KeyVal_InternalID" /></SelectParameters>
            <InsertParameters><asp:SessionParameter Name="ContactID" SessionField="KeyVal_InternalID" /></InsertParameters>
        </asp:SqlDataSource>
        <asp:SqlDataSource ID="BranchDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select branch_id, branch_description from tbl_master_branch order by branch_description" />
        <a href="OutsourcingComp_DPDetails.aspx">DP Details of this contact</a>
    </form>
</body>
</html>
