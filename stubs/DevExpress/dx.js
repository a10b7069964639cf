// Stand-in for the control suite's client side: a client object for each control (named by its
// ClientInstanceName, else its ID), callbacks through ASP.NET's client callbacks.
var dx = {
    init: function (name, kind, uniqueId, clientId, props, events) {
        var o = window[name];
        if (!o || o.uniqueId != uniqueId) {
            o = new dx.Control(kind, uniqueId, clientId);
            window[name] = o;
        }
        for (var k in props) o[k] = props[k];
        for (var e in events) o[e] = events[e];
        return o;
    },
    // WebForm_DoCallback sends the form's values taken when the page loaded: take them anew.
    refresh: function () {
        if (window.WebForm_InitCallback) {
            window.__theFormPostData = '';
            window.__theFormPostCollection = [];
            window.WebForm_InitCallback();
        }
    },
    // Started once the current script (maybe another callback's reply) is done: WebForm_DoCallback
    // does not take a callback started inside another's reply.
    callback: function (o, arg) {
        o.inCallback = true;
        setTimeout(function () { dx.send(o, arg); }, 0);
    },
    send: function (o, arg) {
        dx.refresh();
        WebForm_DoCallback(o.uniqueId, arg, function (result) {
            o.inCallback = false;
            var r = JSON.parse(result);
            if (r.html != null) {
                var element = document.getElementById(o.clientId);
                element.innerHTML = r.html;
                // the client objects of the controls in the new HTML
                var scripts = element.getElementsByTagName('script');
                for (var i = 0; i < scripts.length; i++) (0, eval)(scripts[i].text);
            }
            if (r.items) o.SetItems(r.items);
            for (var k in r.props) o[k] = r.props[k];
            if (o.EndCallback) o.EndCallback(o, {});
        }, null, function (error) { o.inCallback = false; alert(error); }, true);
    },
    raise: function (name, event) {
        var o = window[name];
        if (o && o[event]) o[event](o, {});
    }
};

dx.Control = function (kind, uniqueId, clientId) {
    this.kind = kind;
    this.uniqueId = uniqueId;
    this.clientId = clientId;
};

dx.Control.prototype = {
    element: function () { return document.getElementById(this.clientId); },
    PerformCallback: function (arg) { dx.callback(this, (this.kind == 'grid' ? 'CUSTOM|' : '') + arg); },
    GetValue: function () { var e = this.element(); return e && e.value !== '' ? e.value : null; },
    GetText: function () {
        var e = this.element();
        if (e.tagName == 'SELECT') return e.selectedIndex < 0 ? '' : e.options[e.selectedIndex].text;
        return e.value;
    },
    SetItems: function (items) {
        var e = this.element();
        e.options.length = 0;
        for (var i = 0; i < items.length; i++) e.options[e.options.length] = new Option(items[i][0], items[i][1]);
        // the list goes back with the form, so that the server knows the items at the next postback
        var list = document.getElementsByName(this.uniqueId + '$Items')[0];
        if (!list) {
            list = document.createElement('input');
            list.type = 'hidden';
            list.name = this.uniqueId + '$Items';
            e.parentNode.appendChild(list);
        }
        list.value = JSON.stringify(items);
    },
    // grid
    StartEditRow: function (i) { dx.callback(this, 'STARTEDIT|' + i); },
    AddNewRow: function () { dx.callback(this, 'ADDNEW'); },
    UpdateEdit: function () { dx.callback(this, 'UPDATE'); },
    CancelEdit: function () { dx.callback(this, 'CANCEL'); },
    DeleteRow: function (i) { dx.callback(this, 'DELETE|' + i); },
    ApplyFilter: function () { dx.callback(this, 'FILTER'); }
};
