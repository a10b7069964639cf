// The rate forms (ChargeRate, stamp): rows shown or hidden as the choices need, the account
// callbacks that fill a sub-account list, the checks before saving.
function showRows(ids, shown) {
    for (var i = 0; i < ids.length; i++) {
        var row = document.getElementById(ids[i]);
        if (row) row.style.display = shown ? '' : 'none';
    }
}
function display() { showRows(['trSegment'], true); }
function displaytax() { showRows(['trTax'], true); }
function displaynottax() { showRows(['trTax', 'tr_ddlservtaxsub'], false); }
function displayaccount() { showRows(['trAccount', 'trTax'], true); }
function displayaccount1() { showRows(['trAccount'], true); showRows(['trTax'], false); }
function displaynotaccount() { showRows(['trAccount', 'trTax', 'tr_ddlotherchargesub', 'tr_ddlservtaxsub', 'tr_ddltransclientsub', 'tr_ddltranchargesub'], false); }
function displaycharge() { showRows(['tr_ddlotherchargesub', 'tr_ddltranchargesub'], true); }
function displaynotcharge() { showRows(['tr_ddlotherchargesub', 'tr_ddltranchargesub'], false); }
function displayservtax() { showRows(['tr_ddlservtaxsub'], true); }
function displaynotservtax() { showRows(['tr_ddlservtaxsub'], false); }
function displayclient() { showRows(['tr_ddltransclientsub'], true); }
function displaynotclient() { showRows(['tr_ddltransclientsub'], false); }
function disableslab() { document.getElementById('ddlslab').disabled = document.getElementById('txtrate').value != ''; }
function ChargeChanged() {
    if (ddlcharge.GetText() == 'None') displaynotaccount();
    else if (ddltaxapp.GetText() == 'Yes') displayaccount();
    else displayaccount1();
}
function TaxChanged() { if (ddltaxapp.GetText() == 'Yes') displaytax(); else displaynottax(); ChargeChanged(); }
// stamp: option and future-spread bases by segment and calculation basis
function displaybasis() { showRows(['trBasis'], true); }
function displaycallbasis() { showRows(['trBasisMarket'], true); showRows(['trBasisOther'], false); }
function displaynotcallbasis() { showRows(['trBasisMarket'], false); showRows(['trBasisOther'], true); }
function OnSegmentChanged(segment, calBasis) {
    var derivatives = segment.indexOf('FO') >= 0 || segment.indexOf('CD') >= 0 || segment.indexOf('COMM') >= 0;
    showRows(['trFutures', 'trOptions', 'trBasis'], derivatives);
    if (calBasis == 'Market Turnover') displaycallbasis(); else displaynotcallbasis();
}
function ForCM_SegmentDisplayOrNo(calBasis, segment) { OnSegmentChanged(segment, calBasis); }

// A main account chosen: ask the page (CallServer) whether it has sub-accounts, and if so list them.
var accountCalls = {};
function MainAccountChanged(command, main, sub) {
    accountCalls[command] = { main: main, sub: sub };
    CallServer(command + '~' + window[main].GetValue(), '');
}
function ReceiveServerData(result, context) {
    var reply = (result || '').split('~');
    var call = accountCalls[reply[0]];
    if (!call || !call.sub) return;
    showRows(['tr_' + call.sub], reply[1] == 'Y');
    if (reply[1] == 'Y') window[call.sub].PerformCallback(window[call.main].GetValue());
}

function textValidation() {
    if (!Dateedit.GetValue()) {
        alert('Please enter the applicable date.');
        return false;
    }
    return true;
}
var refused = false;
// ALERT('') is the refusal of a second rate on a date; ALERT(message) a save that failed.
function ALERT(message) { refused = true; alert(message || 'A rate for this date already exists.'); }
// Opened on its own (not from the list page's window), saving closes this stand-in: "Saved." unless the save was refused.
var editwin = { close: function () { if (!refused) document.getElementById('saveMessage').innerHTML = 'Saved.'; } };
