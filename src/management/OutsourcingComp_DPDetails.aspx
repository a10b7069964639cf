<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_OutsourcingComp_DPDetails" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DP Details</title>
    <script type="text/javascript" src="../js/lookup.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lblHeader" runat="server" Text="DP Details" /></h3>
        <dxwgv:ASPxGridView ID="DpDetailsGrid" runat="server" ClientInstanceName="DpDetailsGrid" DataSourceID="DPDataSource" KeyFieldName="Id"
            OnHtmlEditFormCreated="DpDetailsGrid_HtmlEditFormCreated" OnRowInserting="DpDetailsGrid_RowInserting"
            OnRowUpdating="DpDetailsGrid_RowUpdating" OnRowValidating="DpDetailsGrid_RowValidating">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="Category" Caption="Category" />
                <dxwgv:GridViewDataTextColumn FieldName="DP" Caption="DP" />
                <dxwgv:GridViewDataTextColumn FieldName="ClientId" Caption="Client ID" />
                <dxwgv:GridViewDataTextColumn FieldName="POA" Caption="POA" />
                <dxwgv:GridViewCommandColumn Caption=" " EditButton-Visible="true" NewButton-Visible="true" />
            </Columns>
            <Templates>
                <EditForm>
                    <table>
                        <tr>
                            <td>Category</td>
                            <td><dxe:ASPxComboBox ID="cmbCategory" runat="server" Value='<%# Bind("Category") %>'>
                                <Items>
                                    <dxe:ListEditItem Text="" Value="" />
                                    <dxe:ListEditItem Text="Default" Value="Default" />
                                    <dxe:ListEditItem Text="Secondary" Value="Secondary" />
                                </Items>
                            </dxe:ASPxComboBox></td>
                        </tr>
                        <tr>
                            <td>DP</td>
                            <td><asp:TextBox ID="txtDPName" runat="server" Text='<%# Bind("DP") %>' /><asp:TextBox ID="txtDPName_hidden" runat="server" Text='<%# Eval("DPName") %>' style="display:none" /></td>
                        </tr>
                        <tr>
                            <td>Client ID</td>
                            <td><asp:TextBox ID="txtClientId" runat="server" Text='<%# Bind("ClientId") %>' /></td>
                        </tr>
                        <tr>
                            <td>POA</td>
                            <td><dxe:ASPxComboBox ID="cmbPOA" runat="server" Value='<%# Bind("POA") %>'>
                                <Items>
                                    <dxe:ListEditItem Text="" Value="" />
                                    <dxe:ListEditItem Text="Yes" Value="Yes" />
                                    <dxe:ListEditItem Text="No" Value="No" />
                                </Items>
                            </dxe:ASPxComboBox></td>
                        </tr>
                    </table>
                    <dxwgv:ASPxGridViewTemplateReplacement ID="Update" runat="server" ReplacementType="EditFormUpdateButton" />
                    <dxwgv:ASPxGridViewTemplateReplacement ID="Cancel" runat="server" ReplacementType="EditFormCancelButton" />
                </EditForm>
            </Templates>
        </dxwgv:ASPxGridView>
        <asp:SqlDataSource ID="DPDataSource" runat="server" EnableViewState="false" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select dpd_id as Id, dpd_accountType as Category, (select DP_Name from Master_DepositoryParticipants where DP_ID=dpd_dpId) as DP, dpd_dpId as DPName, dpd_ClientId as ClientId, dpd_POA as POA from tbl_master_contactDPDetails where dpd_cntId=@ContactID order by dpd_id"
            InsertCommand="insert into tbl_master_contactDPDetails (dpd_cntId, dpd_accountType, dpd_dpId, dpd_ClientId, dpd_POA) values (@ContactID, @Category, @DPName, @ClientId, @POA)"
            UpdateCommand="update tbl_master_contactDPDetails set dpd_accountType=@Category, dpd_dpId=@DPName, dpd_ClientId=@ClientId, dpd_POA=@POA where dpd_id=@Id">
            <SelectParameters><asp:SessionParameter Name="ContactID" SessionField="KeyVal_InternalID" /></SelectParameters>
            <InsertParameters><asp:SessionParameter Name="ContactID" SessionField="KeyVal_InternalID" /></InsertParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
