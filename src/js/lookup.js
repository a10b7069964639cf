// Lookups: typing in a text box lists the matching entries from Lookup.aspx; choosing one puts its
// text in the box and its id in the box's <name>_hidden field. Once the box's text is no longer the
// chosen entry's, the id is cleared; the list closes when the box loses focus.
var lookupUrl = document.currentScript.src.replace(/js\/lookup\.js.*$/, 'Lookup.aspx');

function CallList(box, kind, e) { lookup(box, kind, null); }
function CallAjax(box, kind, e, query) { lookup(box, kind, query); }
// A depository client: the lookup also sends the page's depository (hiddenSegment: n NSDL, c CDSL).
function CallAjaxclient(box, kind, e) {
    var segment = document.getElementById('hiddenSegment');
    lookup(box, kind, null, segment ? '&segment=' + encodeURIComponent(segment.value) : '');
}

function hiddenOf(box) {
    return document.getElementsByName(box.name + '_hidden')[0] || document.getElementById(box.id + '_hidden');
}

function lookup(box, kind, query, extra) {
    var letters = box.value;
    // the text the id stands for: the chosen entry's, else the text the page came with
    var hidden = hiddenOf(box);
    if (hidden && letters != (box.chosen != null ? box.chosen : box.defaultValue)) hidden.value = '';
    var request = new XMLHttpRequest();
    request.open('POST', lookupUrl, true);
    request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    request.onreadystatechange = function () {
        // a reply to letters no longer in the box (typed over, or an entry chosen) is dropped
        if (request.readyState == 4 && request.status == 200 && box.value == letters) showLookup(box, request.responseText);
    };
    request.send('kind=' + encodeURIComponent(kind) + '&letters=' + encodeURIComponent(letters)
        + (query ? '&query=' + encodeURIComponent(query) : '') + (extra || ''));
}

function showLookup(box, text) {
    var list = document.getElementById('lookupList');
    if (!list) {
        list = document.createElement('div');
        list.id = 'lookupList';
        list.style.cssText = 'position:absolute;background:#fff;border:1px solid #888;z-index:100';
        document.body.appendChild(list);
    }
    box.onblur = function () { list.style.display = 'none'; };
    var r = box.getBoundingClientRect();
    list.style.left = (r.left + window.scrollX) + 'px';
    list.style.top = (r.bottom + window.scrollY) + 'px';
    list.innerHTML = '';
    var lines = text.split('\n');
    for (var i = 0; i < lines.length; i++) {
        if (lines[i] == '') continue;
        var parts = lines[i].split('\t');
        var entry = document.createElement('div');
        entry.textContent = parts[0];
        entry.style.cursor = 'pointer';
        // chosen on mousedown, before the box loses focus and the list closes
        entry.onmousedown = (function (label, id) {
            return function (e) {
                e.preventDefault();
                box.value = label;
                box.chosen = label;
                var hidden = hiddenOf(box);
                if (hidden) hidden.value = id;
                if (window.LookupChosen) window.LookupChosen(box, id);
                list.style.display = 'none';
            };
        })(parts[0], parts[1]);
        list.appendChild(entry);
    }
    list.style.display = list.childNodes.length ? '' : 'none';
}
