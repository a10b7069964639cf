<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_frmNsdlQBR_ClientRelated" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Client Related Queries</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript" src="../js/lookup.js"></script>
    <script type="text/javascript">
        function SegmentChosen(value) { document.getElementById('hiddenSegment').value = value; }
        // The client chosen through the lookup: its id is the account the page shows.
        function LookupChosen(box, id) { document.getElementById('hiddenbenaccno').value = id; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Client Related Queries <asp:Label ID="lblClientSegment" runat="server" /></h3>
        <table>
            <tr>
                <td>Report</td>
                <td><dxe:ASPxComboBox ID="ddlSlipType" runat="server" SelectedIndex="0" AutoPostBack="true" OnSelectedIndexChanged="ddlSlipType_SelectedIndexChanged"
                    OnCustomJSProperties="ddlSlipType_CustomJSProperties">
                    <Items>
                        <dxe:ListEditItem Text="Client Account Information" Value="1" />
                        <dxe:ListEditItem Text="Dormant Clients" Value="2" />
                        <dxe:ListEditItem Text="Clients Without Holding" Value="3" />
                        <dxe:ListEditItem Text="AMC Due Clients" Value="4" />
                        <dxe:ListEditItem Text="Banned Clients" Value="5" />
                        <dxe:ListEditItem Text="Active Clients" Value="6" />
                    </Items>
                </dxe:ASPxComboBox></td>
            </tr>
        </table>
        <asp:Panel ID="panelaccinfo" runat="server">
            <input type="radio" name="depository" value="n" onclick="SegmentChosen('n')" />NSDL
            <input type="radio" name="depository" value="c" onclick="SegmentChosen('c')" />CDSL
            Client <asp:TextBox ID="txtclient" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="Show" OnClick="Button1_Click" />
        </asp:Panel>
        <asp:HiddenField ID="hiddenSegment" runat="server" />
        <asp:HiddenField ID="hiddenbenaccno" runat="server" />
        <asp:HiddenField ID="hiddendpid" runat="server" />
        <asp:HiddenField ID="hiddenaccholder" runat="server" />
        <asp:HiddenField ID="hiddenholdingdate" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel2" runat="server" Visible="false">
            <ContentTemplate>
                <table>
                        <tr><td>Client Name</td><td><asp:Label ID="lblclientname" runat="server" /></td></tr>
                        <tr><td>Account (first holder)</td><td><asp:Label ID="lblfirstholdname" runat="server" /></td></tr>
                        <tr><td>First Holder PAN</td><td><asp:Label ID="lblfirstholdpan" runat="server" /></td></tr>
                        <tr><td>Second Holder</td><td><asp:Label ID="lblsecholdname" runat="server" /></td></tr>
                        <tr><td>Second Holder PAN</td><td><asp:Label ID="lblsecondhlpan" runat="server" /></td></tr>
                        <tr><td>Account Type</td><td><asp:Label ID="lblacctype" runat="server" /></td></tr>
                        <tr><td>Sub Type</td><td><asp:Label ID="lblaccountsubtype" runat="server" /></td></tr>
                        <tr><td>Status</td><td><asp:Label ID="lblaccstatus" runat="server" /></td></tr>
                        <tr><td>Opened</td><td><asp:Label ID="lblopeningacc" runat="server" /></td></tr>
                        <tr><td>Closed</td><td><asp:Label ID="lblaccclose" runat="server" /></td></tr>
                        <tr><td>Closure Reason</td><td><asp:Label ID="lblaccclosereson" runat="server" /></td></tr>
                        <tr><td>Address</td><td><asp:Label ID="lbladd" runat="server" /></td></tr>
                        <tr><td></td><td><asp:Label ID="lbladdd2" runat="server" /></td></tr>
                        <tr><td></td><td><asp:Label ID="lbladd3" runat="server" /></td></tr>
                        <tr><td></td><td><asp:Label ID="lbladd4" runat="server" /></td></tr>
                        <tr><td>Pin Code</td><td><asp:Label ID="lblpincode" runat="server" /></td></tr>
                        <tr><td>Phone</td><td><asp:Label ID="lblphone" runat="server" /></td></tr>
                        <tr><td>Mobile</td><td><asp:Label ID="lblmob" runat="server" /></td></tr>
                        <tr><td>Email</td><td><asp:Label ID="lblemail" runat="server" /></td></tr>
                        <tr><td>Branch</td><td><asp:Label ID="lblbranchname" runat="server" /></td></tr>
                        <tr><td>Group</td><td><asp:Label ID="lblgroupname" runat="server" /></td></tr>
                        <tr><td>Ledger Balance</td><td><asp:Label ID="lblcurlegbal" runat="server" /></td></tr>
                        <tr><td>Balance Since</td><td><asp:Label ID="lblbalsince" runat="server" /></td></tr>
                        <tr><td>Last Payment</td><td><asp:Label ID="lbllaspayment" runat="server" /></td></tr>
                        <tr><td>Last Transaction</td><td><asp:Label ID="lbllasttrans" runat="server" /></td></tr>
                        <tr><td>Next AMC Due</td><td><asp:Label ID="lblnxtamc" runat="server" /></td></tr>
                        <tr><td>Last Bill</td><td><asp:Label ID="lbllastbill" runat="server" /></td></tr>
                    <tr><td>Holding Value</td><td><dxe:ASPxButton ID="ASPxButton1" runat="server" AutoPostBack="false" OnCustomJSProperties="ASPxButton1_CustomJSProperties" /></td></tr>
                </table>
                <h4>Signatures</h4>
                <dxwgv:ASPxGridView ID="gridSign" runat="server" OnCustomCallback="gridSign_CustomCallback" OnCustomJSProperties="gridSign_CustomJSProperties">
                    <Columns>
                        <dxwgv:GridViewDataTextColumn FieldName="Holder" Caption="Holder" />
                        <dxwgv:GridViewDataTextColumn FieldName="Name" Caption="Name" />
                        <dxwgv:GridViewDataTextColumn FieldName="Signature" Caption="Specimen Signature" />
                    </Columns>
                </dxwgv:ASPxGridView>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
