<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_TradeEntry" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Trade Entry</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript" src="../js/lookup.js"></script>
    <script type="text/javascript">
        // The trade date as dd-MM-yyyy (its edit format) and as yyyy-MM-dd.
        function tradeDate() { return TradeDt.GetValue() || ''; }
        function tradeDateIso() { var p = tradeDate().split('-'); return p[2] + '-' + p[1] + '-' + p[0]; }
        function kind(combo) { var t = combo.GetText(); return t == 'Client' ? 'Cl' : t == 'Broker' ? 'Brk' : ''; }
        function Lookups() {
            GvBindXml.PerformCallback('ok~Pro~' + tradeDate() + '~' + kind(ComboBoughtFrom) + '~BoughtFrom~' + kind(ComboSoldTo) + '~SoldTo');
        }
        function ModeChanged() {
            GvBindXml.PerformCallback('BtnOk~Pro~' + tradeDate() + '~' + kind(ComboBoughtFrom) + '~BoughtFrom~' + kind(ComboSoldTo)
                + '~SoldTo~ModeSelection~' + ComboMode.GetValue());
        }
        function DateChanged() { GvBindXml.PerformCallback('date~' + tradeDateIso() + '~Pro'); }
        function Command(mode) { GvBindXml.PerformCallback(mode + '~' + tradeDateIso()); }
        // cpdata: "<AjaxQuery@BoughtFrom@query or Bc>#<AjaxQuerySold@SoldTo@query or Sc>#<AjaxQueryProduct@Product@query>"
        function SetLookup(id, query) {
            var box = document.getElementById(id);
            box.onkeyup = function (e) { CallAjax(box, 'GenericAjaxList', e, query); };
        }
        function GridEndCallback(s) {
            if (s.cpdata) {
                var parts = s.cpdata.split('#');
                var ids = ['TxtBoughtFrom', 'TxtSoldTo', 'TxtInstrument'];
                for (var i = 0; i < parts.length; i++) {
                    var at = parts[i].indexOf('@', parts[i].indexOf('@') + 1);
                    if (parts[i].indexOf('AjaxQuery') == 0 && at > 0) SetLookup(ids[i], parts[i].substring(at + 1));
                }
            }
            var message = s.cpExpiryDate || (s.cpEntryAdded == 'T' ? 'Entry added.' : '') || (s.cpDataSave == 'S' ? 'Trades saved.' : '')
                || (s.cpUpdateAlrt == 'U' ? 'Entry updated.' : '') || (s.cpEditAvl == 'NE' ? 'This entry cannot be edited.' : '')
                || (s.cpGiveMsg ? 'Please complete the entry (' + s.cpGiveMsg + ').' : '')
                || (s.cpFreshBinding ? s.cpFreshBinding.substring(2) : '');
            document.getElementById('message').innerHTML = message;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Trade Entry</h3>
        <table>
            <tr>
                <td>Mode</td>
                <td><dxe:ASPxComboBox ID="ComboMode" runat="server" ClientInstanceName="ComboMode" ClientSideEvents-SelectedIndexChanged="function(s,e){ModeChanged();}">
                    <Items><dxe:ListEditItem Text="Add Entry" Value="Add" /><dxe:ListEditItem Text="Edit Entry" Value="Edit" /></Items>
                </dxe:ASPxComboBox></td>
                <td>Trade Date</td>
                <td><dxe:ASPxDateEdit ID="TradeDt" runat="server" ClientInstanceName="TradeDt" EditFormatString="dd-MM-yyyy" onchange="DateChanged()" /></td>
                <td>Effective Date</td>
                <td><dxe:ASPxDateEdit ID="EffectiveDt" runat="server" EditFormatString="dd-MM-yyyy" /></td>
            </tr>
            <tr>
                <td>Bought From</td>
                <td><dxe:ASPxComboBox ID="ComboBoughtFrom" runat="server" ClientInstanceName="ComboBoughtFrom" ClientSideEvents-SelectedIndexChanged="function(s,e){Lookups();}">
                    <Items><dxe:ListEditItem Text="Client" Value="Client" /><dxe:ListEditItem Text="Broker" Value="Broker" /><dxe:ListEditItem Text="Exchange" Value="Exchange" /></Items>
                </dxe:ASPxComboBox></td>
                <td colspan="2"><asp:TextBox ID="TxtBoughtFrom" runat="server" /><asp:HiddenField ID="TxtBoughtFrom_hidden" runat="server" /></td>
                <td>T-Code</td>
                <td><asp:TextBox ID="TxtTCodeFrom" runat="server" /></td>
            </tr>
            <tr>
                <td>Sold To</td>
                <td><dxe:ASPxComboBox ID="ComboSoldTo" runat="server" ClientInstanceName="ComboSoldTo" ClientSideEvents-SelectedIndexChanged="function(s,e){Lookups();}">
                    <Items><dxe:ListEditItem Text="Client" Value="Client" /><dxe:ListEditItem Text="Broker" Value="Broker" /><dxe:ListEditItem Text="Exchange" Value="Exchange" /></Items>
                </dxe:ASPxComboBox></td>
                <td colspan="2"><asp:TextBox ID="TxtSoldTo" runat="server" /><asp:HiddenField ID="TxtSoldTo_hidden" runat="server" /></td>
                <td>T-Code</td>
                <td><asp:TextBox ID="TxtTCodeTo" runat="server" /></td>
            </tr>
            <tr>
                <td>Instrument</td>
                <td colspan="3"><asp:TextBox ID="TxtInstrument" runat="server" /><asp:HiddenField ID="TxtInstrument_hidden" runat="server" /></td>
                <td>Brokerage</td>
                <td><dxe:ASPxComboBox ID="ComboBrokerage" runat="server">
                    <Items><dxe:ListEditItem Text="Inclusive" Value="Inclusive" /><dxe:ListEditItem Text="Exclusive" Value="Exclusive" /></Items>
                </dxe:ASPxComboBox></td>
            </tr>
            <tr>
                <td>Order No</td><td><asp:TextBox ID="TxtOrderNo" runat="server" /></td>
                <td>Trade No</td><td><asp:TextBox ID="TxtTradeNo" runat="server" /></td>
                <td>Category</td><td><asp:TextBox ID="TxtTradeCtg" runat="server" /></td>
            </tr>
            <tr>
                <td>Quantity</td><td><asp:TextBox ID="TxtQuantity" runat="server" /></td>
                <td>Market Rate</td><td><asp:TextBox ID="TxtMarketRate" runat="server" /></td>
                <td colspan="2">
                    <input type="button" value="Add" onclick="Command('Bind')" />
                    <input type="button" value="Save" onclick="Command('Save')" />
                    <input type="button" value="Discard" onclick="Command('Discard')" />
                    <input type="button" value="Load Saved" onclick="Command('Refresh')" />
                    <asp:Button ID="btnExport" runat="server" Text="Export" OnClick="ex_click" />
                </td>
            </tr>
        </table>
        <div id="message"></div>
        <dxwgv:ASPxGridView ID="GvBindXml" runat="server" ClientInstanceName="GvBindXml" KeyFieldName="RowID"
            OnCustomCallback="GvBindXml_CustomCallback" OnCancelRowEditing="GvBindXml_CancelRowEditing" OnRowDeleting="GvBindXml_RowDeleting"
            OnHtmlEditFormCreated="GvBindXml_HtmlEditFormCreated" OnHtmlRowCreated="GvBindXml_HtmlRowCreated"
            OnCommandButtonInitialize="GvBindXml_CommandButtonInitialize" ClientSideEvents-EndCallback="function(s,e){GridEndCallback(s);}">
            <Columns>
                <dxwgv:GridViewDataTextColumn FieldName="EntryType" Caption="Type" />
                <dxwgv:GridViewDataTextColumn FieldName="OrderNoD" Caption="Order No" />
                <dxwgv:GridViewDataTextColumn FieldName="TradeNoD" Caption="Trade No" />
                <dxwgv:GridViewDataTextColumn FieldName="InstrumentD" Caption="Instrument" />
                <dxwgv:GridViewDataTextColumn FieldName="QuantityD" Caption="Quantity" />
                <dxwgv:GridViewDataTextColumn FieldName="MarketRateD" Caption="Rate" />
                <dxwgv:GridViewDataTextColumn FieldName="BoughtFromClientD" Caption="Bought From" />
                <dxwgv:GridViewDataTextColumn FieldName="SoldToClientD" Caption="Sold To" />
                <dxwgv:GridViewDataTextColumn FieldName="BrokerageD" Caption="Brokerage" />
                <dxwgv:GridViewDataTextColumn FieldName="TradeCategoryD" Caption="Category" />
                <dxwgv:GridViewDataTextColumn FieldName="EffectiveDateD" Caption="Effective" />
                <dxwgv:GridViewDataTextColumn FieldName="EntryMode" Caption="Mode" />
                <dxwgv:GridViewCommandColumn Caption=" " EditButton-Visible="true" DeleteButton-Visible="true" />
            </Columns>
            <Templates>
                <EditForm>
                    <table>
                        <tr>
                            <td>Bought From</td>
                            <td><dxe:ASPxComboBox ID="ComboBoughtFromE" runat="server" Text='<%# Eval("BoughtFromD") %>'>
                                <Items><dxe:ListEditItem Text="Client" Value="Client" /><dxe:ListEditItem Text="Broker" Value="Broker" /><dxe:ListEditItem Text="Exchange" Value="Exchange" /></Items>
                            </dxe:ASPxComboBox></td>
                            <td><asp:TextBox ID="TxtBoughtFromE" runat="server" Text='<%# Eval("BoughtFromClientD") %>' />
                                <asp:HiddenField ID="TxtBoughtFromE_hidden" runat="server" Value='<%# Eval("BoughtFromClientHiddenValue") %>' /></td>
                            <td>T-Code</td>
                            <td><dxe:ASPxTextBox ID="TxtTCodeFromE" runat="server" Text='<%# Eval("BoughtFromClientTCodeD") %>' /></td>
                        </tr>
                        <tr>
                            <td>Sold To</td>
                            <td><dxe:ASPxComboBox ID="ComboSoldToE" runat="server" Text='<%# Eval("SoldToD") %>'>
                                <Items><dxe:ListEditItem Text="Client" Value="Client" /><dxe:ListEditItem Text="Broker" Value="Broker" /><dxe:ListEditItem Text="Exchange" Value="Exchange" /></Items>
                            </dxe:ASPxComboBox></td>
                            <td><asp:TextBox ID="TxtSoldToE" runat="server" Text='<%# Eval("SoldToClientD") %>' />
                                <asp:HiddenField ID="TxtSoldToE_hidden" runat="server" Value='<%# Eval("SoldToClientHiddenValue") %>' /></td>
                            <td>T-Code</td>
                            <td><dxe:ASPxTextBox ID="TxtTCodeToE" runat="server" Text='<%# Eval("SoldToClientTCodeD") %>' /></td>
                        </tr>
                        <tr>
                            <td>Instrument</td>
                            <td colspan="2"><asp:TextBox ID="TxtInstrumentE" runat="server" Text='<%# Eval("InstrumentD") %>' />
                                <asp:HiddenField ID="TxtInstrumentE_hidden" runat="server" Value='<%# Eval("InstrumentHiddenValue") %>' /></td>
                            <td>Brokerage</td>
                            <td><dxe:ASPxComboBox ID="ComboBrokerageE" runat="server">
                                <Items><dxe:ListEditItem Text="Inclusive" Value="Inclusive" /><dxe:ListEditItem Text="Exclusive" Value="Exclusive" /></Items>
                            </dxe:ASPxComboBox></td>
                        </tr>
                        <tr>
                            <td>Order No</td><td><dxe:ASPxTextBox ID="TxtOrderNoE" runat="server" Text='<%# Eval("OrderNoD") %>' /></td>
                            <td>Trade No</td><td><dxe:ASPxTextBox ID="TxtTradeNoE" runat="server" Text='<%# Eval("TradeNoD") %>' /></td>
                            <td>Category <dxe:ASPxTextBox ID="TxtTradeCtgE" runat="server" Text='<%# Eval("TradeCategoryD") %>' /></td>
                        </tr>
                        <tr>
                            <td>Quantity</td><td><dxe:ASPxTextBox ID="TxtQuantityE" runat="server" Text='<%# Eval("QuantityD") %>' /></td>
                            <td>Market Rate</td><td><dxe:ASPxTextBox ID="TxtMarketRateE" runat="server" Text='<%# Eval("MarketRateD") %>' /></td>
                            <td>Effective <dxe:ASPxDateEdit ID="EffectiveDtE" runat="server" EditFormatString="dd-MM-yyyy" /></td>
                        </tr>
                    </table>
                    <div style="display:none">
                        <dxe:ASPxTextBox ID="EntryModeTxt" runat="server" Text='<%# Eval("EntryMode") %>' />
                        <dxe:ASPxTextBox ID="TransExchangeTradesID1Txt" runat="server" Text='<%# Eval("TransExchangeTradesID1") %>' />
                        <dxe:ASPxTextBox ID="TransExchangeTradesID2Txt" runat="server" Text='<%# Eval("TransExchangeTradesID2") %>' />
                        <dxe:ASPxTextBox ID="EditAvailability" runat="server" Text='<%# Eval("EditAvailability") %>' />
                    </div>
                    <dxe:ASPxButton ID="btnUpdate" runat="server" Text="Update" AutoPostBack="false" ClientSideEvents-Click="function(s,e){GvBindXml.PerformCallback('Update~x');}" />
                    <dxwgv:ASPxGridViewTemplateReplacement ID="Cancel" runat="server" ReplacementType="EditFormCancelButton" />
                </EditForm>
            </Templates>
        </dxwgv:ASPxGridView>
    </form>
</body>
</html>
