// Stand-in for the DevExpress ASP.NET control suite: the editors (text box, date edit, combo box,
// button) as plain HTML inputs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Web;
using System.Web.UI;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxEditors
{
    public class ListEditItem
    {
        public ListEditItem()
        {
        }

        public ListEditItem(string text) : this(text, text)
        {
        }

        public ListEditItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }
    }

    public class ListEditItemCollection : Collection<ListEditItem>
    {
        public ListEditItem Add(string text, object value)
        {
            ListEditItem item = new ListEditItem(text, value);
            Add(item);
            return item;
        }

        public int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++)
            {
                if (Convert.ToString(this[i].Value, CultureInfo.InvariantCulture) == Convert.ToString(value, CultureInfo.InvariantCulture))
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>An editor whose value is posted as one form field named by its UniqueID.</summary>
    public abstract class ASPxEditBase : ASPxDataWebControlBase, IPostBackDataHandler
    {
        protected ASPxEditBase() : base(HtmlTextWriterTag.Input)
        {
        }

        public virtual object Value
        {
            get { return ViewState["Value"]; }
            set { ViewState["Value"] = value; }
        }

        public bool AutoPostBack { get; set; }

        public event CustomJSPropertiesEventHandler CustomJSProperties;

        protected override void OnCustomJSProperties(Dictionary<string, object> properties)
        {
            if (CustomJSProperties != null)
            {
                CustomJSProperties(this, new CustomJSPropertiesEventArgs(properties));
            }
        }

        /// <summary>Reads the posted text into the value; true when it changed.</summary>
        protected abstract bool LoadPosted(string posted);

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            return posted != null && LoadPosted(posted);
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnValueChanged();
        }

        protected virtual void OnValueChanged()
        {
        }

        protected string PostBackScript
        {
            get { return AutoPostBack ? Page.ClientScript.GetPostBackEventReference(this, "") : ""; }
        }

        protected void RenderInput(HtmlTextWriter writer, string type, string text)
        {
            writer.Write("<input type=\"" + type + "\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(text) + "\"" + StateAttributes());
            foreach (string key in Attributes.Keys)
            {
                writer.Write(" " + key + "=\"" + HttpUtility.HtmlAttributeEncode(Attributes[key]) + "\"");
            }
            if (AutoPostBack)
            {
                writer.Write(" onchange=\"" + HttpUtility.HtmlAttributeEncode(PostBackScript) + "\"");
            }
            writer.Write(" />");
        }
    }

    public class ASPxTextBox : ASPxEditBase
    {
        protected override string ClientKind
        {
            get { return "textbox"; }
        }

        public string Text
        {
            get { return (string)ViewState["Text"] ?? ""; }
            set { ViewState["Text"] = value; }
        }

        public override object Value
        {
            get { return Text == "" ? null : Text; }
            set { Text = Convert.ToString(value); }
        }

        protected override bool LoadPosted(string posted)
        {
            bool changed = posted != Text;
            Text = posted;
            return changed;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderInput(writer, "text", Text);
            RenderClientObject(writer);
        }
    }

    public class ASPxDateEdit : ASPxEditBase
    {
        protected override string ClientKind
        {
            get { return "dateedit"; }
        }

        public string EditFormatString
        {
            // With nothing set, this stub parses and shows dates as M/d/yyyy whatever the culture.
            // The DevExpress date edit, by default, uses the current culture's short date format.
            get { return (string)ViewState["EditFormatString"] ?? "M/d/yyyy"; }
            set { ViewState["EditFormatString"] = value; }
        }

        public DateTime Date
        {
            get { return Value == null ? DateTime.MinValue : (DateTime)Value; }
            set { Value = value; }
        }

        protected override bool LoadPosted(string posted)
        {
            object old = Value;
            DateTime date;
            if (posted.Trim() == "")
            {
                Value = null;
            }
            else if (DateTime.TryParseExact(posted.Trim(), EditFormatString, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(posted.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                Value = date;
            }
            return !Equals(old, Value);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderInput(writer, "text", Value == null ? "" : Date.ToString(EditFormatString, CultureInfo.CurrentCulture));
            RenderClientObject(writer);
        }
    }

    /// <summary>A drop-down list of items (from markup, code or a data source) as a select element.</summary>
    public class ASPxComboBox : ASPxEditBase
    {
        readonly ListEditItemCollection items = new ListEditItemCollection();
        bool bound;
        int declaredIndex = -1;

        protected override string ClientKind
        {
            get { return "combobox"; }
        }

        /// <summary>The items; on the page, a DataSourceID's items are bound first, so items that code inserts come on top.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items
        {
            get
            {
                if (Page != null && IsTrackingViewState)
                {
                    EnsureDataBound();
                }
                return items;
            }
        }

        public string TextField { get; set; }
        public string ValueField { get; set; }

        public event EventHandler SelectedIndexChanged;
        public event CallbackEventHandlerBase Callback;

        public override object Value
        {
            get
            {
                object value = base.Value;
                return value is string && (string)value == "" ? null : value;
            }
            set { base.Value = value; }
        }

        /// <summary>Set in markup, before the items are, it selects its item at Init.</summary>
        public int SelectedIndex
        {
            get { return items.IndexOfValue(Value); }
            set
            {
                declaredIndex = items.Count == 0 ? value : -1;
                Value = value < 0 || value >= items.Count ? null : items[value].Value;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (declaredIndex >= 0)
            {
                SelectedIndex = declaredIndex;
            }
        }

        public ListEditItem SelectedItem
        {
            get { return SelectedIndex < 0 ? null : items[SelectedIndex]; }
        }

        /// <summary>The selected item's text; set before the items are bound, it is the text until they are and selects its item then.</summary>
        public string Text
        {
            get { return SelectedItem == null ? (string)ViewState["Text"] ?? Convert.ToString(Value) : SelectedItem.Text; }
            set
            {
                ViewState["Text"] = value;
                SelectByText();
            }
        }

        void SelectByText()
        {
            string text = (string)ViewState["Text"];
            for (int i = 0; text != null && i < items.Count; i++)
            {
                if (items[i].Text == text)
                {
                    SelectedIndex = i;
                    ViewState["Text"] = null;
                }
            }
        }

        internal void EnsureDataBound()
        {
            if (!bound && DataSourceID != "" && (!Page.IsPostBack || items.Count == 0))
            {
                DataBind();
            }
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            IEnumerable data = SelectData();
            if (data != null)
            {
                items.Clear();
                foreach (object row in data)
                {
                    items.Add(new ListEditItem(Convert.ToString(Eval(row, TextField)), Eval(row, string.IsNullOrEmpty(ValueField) ? TextField : ValueField)));
                }
            }
            bound = true;
            OnDataBound();
            SelectByText();
        }

        protected override void OnPreRender(EventArgs e)
        {
            EnsureDataBound();
            base.OnPreRender(e);
        }

        /// <summary>Takes the posted value, and the items that a callback put in the list (posted by the client as $Items).</summary>
        protected override bool LoadPosted(string posted)
        {
            string list = Page.Request.Form[UniqueID + "$Items"];
            if (list != null)
            {
                ReplaceItems(new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<string[][]>(list));
            }
            bool changed = Convert.ToString(Value) != posted;
            Value = posted;
            return changed;
        }

        protected override void OnValueChanged()
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        protected override object SaveViewState()
        {
            List<string[]> list = new List<string[]>();
            foreach (ListEditItem item in items)
            {
                list.Add(new[] { item.Text, item.Value == null ? null : Convert.ToString(item.Value, CultureInfo.InvariantCulture) });
            }
            return new Pair(base.SaveViewState(), list.ToArray());
        }

        protected override void LoadViewState(object savedState)
        {
            Pair pair = (Pair)savedState;
            base.LoadViewState(pair.First);
            ReplaceItems((string[][])pair.Second);
        }

        /// <summary>The items from (text, value) pairs, as the view state and the client keep them.</summary>
        void ReplaceItems(string[][] list)
        {
            items.Clear();
            foreach (string[] item in list)
            {
                items.Add(item[0], item[1]);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<select id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + StateAttributes());
            string change = PostBackScript + (ClientSideEvents.SelectedIndexChanged != null ? ";dx.raise('" + ClientName + "','SelectedIndexChanged')" : "");
            writer.Write(" onchange=\"" + HttpUtility.HtmlAttributeEncode(change) + "\">");
            int selected = SelectedIndex;
            if (selected < 0)
            {
                // nothing selected: the list shows empty and posts back the value it has
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(Convert.ToString(Value, CultureInfo.InvariantCulture)) + "\" selected=\"selected\"></option>");
            }
            for (int i = 0; i < items.Count; i++)
            {
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(Convert.ToString(items[i].Value, CultureInfo.InvariantCulture)) + "\""
                    + (i == selected ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(items[i].Text) + "</option>");
            }
            writer.Write("</select>");
            RenderClientObject(writer);
        }

        protected override string ProcessCallback(string argument)
        {
            if (Callback != null)
            {
                Callback(this, new CallbackEventArgsBase(argument));
            }
            List<string[]> list = new List<string[]>();
            foreach (ListEditItem item in items)
            {
                list.Add(new[] { item.Text, Convert.ToString(item.Value, CultureInfo.InvariantCulture) });
            }
            return ToJson(new Dictionary<string, object> { { "items", list }, { "props", ClientProperties() } });
        }
    }

    public class ASPxButton : ASPxWebControl, IPostBackEventHandler
    {
        public ASPxButton() : base(HtmlTextWriterTag.Input)
        {
            AutoPostBack = true;
        }

        protected override string ClientKind
        {
            get { return "button"; }
        }

        public string Text
        {
            get { return (string)ViewState["Text"] ?? ""; }
            set { ViewState["Text"] = value; }
        }

        public bool AutoPostBack { get; set; }

        public event EventHandler Click;
        public event CustomJSPropertiesEventHandler CustomJSProperties;

        protected override void OnCustomJSProperties(Dictionary<string, object> properties)
        {
            if (CustomJSProperties != null)
            {
                CustomJSProperties(this, new CustomJSPropertiesEventArgs(properties));
            }
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string click = ClientSideEvents.Click != null ? "dx.raise('" + ClientName + "','Click');" : "";
            writer.Write("<input type=\"" + (AutoPostBack ? "submit" : "button") + "\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\""
                + HttpUtility.HtmlAttributeEncode(Text) + "\"" + (click != "" ? " onclick=\"" + click + "\"" : "")
                + StateAttributes() + " />");
            RenderClientObject(writer);
        }
    }
}
