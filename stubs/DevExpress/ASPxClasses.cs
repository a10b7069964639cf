// Stand-in for the DevExpress ASP.NET control suite: base classes of the controls, their client
// objects and callbacks (ASP.NET client callbacks, so Page.IsCallback is true during them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxClasses
{
    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter)
        {
            Parameter = parameter;
        }

        public string Parameter { get; private set; }
    }

    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);

    public class CustomJSPropertiesEventArgs : EventArgs
    {
        public CustomJSPropertiesEventArgs(Dictionary<string, object> properties)
        {
            Properties = properties;
        }

        public Dictionary<string, object> Properties { get; private set; }
    }

    public delegate void CustomJSPropertiesEventHandler(object sender, CustomJSPropertiesEventArgs e);

    /// <summary>Client-side event handlers given in markup (ClientSideEvents-Name="function(s,e){...}").</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ClientSideEvents
    {
        /// <summary>
        /// Only Click, EndCallback and SelectedIndexChanged can be set in this stub. DevExpress
        /// controls accept more client events, Init among them, so markup that sets another event
        /// fails to parse against this stub.
        /// </summary>
        readonly Dictionary<string, string> handlers = new Dictionary<string, string>();
        public string Click { get { return Get("Click"); } set { handlers["Click"] = value; } }
        public string EndCallback { get { return Get("EndCallback"); } set { handlers["EndCallback"] = value; } }
        public string SelectedIndexChanged { get { return Get("SelectedIndexChanged"); } set { handlers["SelectedIndexChanged"] = value; } }
        internal IDictionary<string, string> Handlers { get { return handlers; } }

        string Get(string name)
        {
            string v;
            return handlers.TryGetValue(name, out v) ? v : null;
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public abstract class ASPxWebControl : WebControl, ICallbackEventHandler
    {
        string callbackArgument;
        readonly ClientSideEvents clientSideEvents = new ClientSideEvents();
        readonly Dictionary<string, object> jsProperties = new Dictionary<string, object>();

        protected ASPxWebControl() : base(HtmlTextWriterTag.Div)
        {
        }

        protected ASPxWebControl(HtmlTextWriterTag tag) : base(tag)
        {
        }

        public string ClientInstanceName
        {
            get { return (string)ViewState["ClientInstanceName"] ?? ""; }
            set { ViewState["ClientInstanceName"] = value; }
        }

        public bool ClientEnabled
        {
            get { return (bool?)ViewState["ClientEnabled"] ?? true; }
            set { ViewState["ClientEnabled"] = value; }
        }

        public bool ClientVisible
        {
            get { return (bool?)ViewState["ClientVisible"] ?? true; }
            set { ViewState["ClientVisible"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ClientSideEvents ClientSideEvents
        {
            get { return clientSideEvents; }
        }

        public Dictionary<string, object> JSProperties
        {
            get { return jsProperties; }
        }

        protected string ClientName
        {
            get { return string.IsNullOrEmpty(ClientInstanceName) ? ID : ClientInstanceName; }
        }

        protected abstract string ClientKind { get; }

        protected Dictionary<string, object> ClientProperties()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>(jsProperties);
            OnCustomJSProperties(properties);
            return properties;
        }

        /// <summary>Raises the control's CustomJSProperties event (each control declares it with its own argument type).</summary>
        protected virtual void OnCustomJSProperties(Dictionary<string, object> properties)
        {
        }

        protected static string ToJson(object value)
        {
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(value);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Internal.ClientScript.Register(this);
        }

        /// <summary>The script that makes (or updates) the control's client object.</summary>
        protected void RenderClientObject(HtmlTextWriter writer)
        {
            List<string> events = new List<string>();
            foreach (KeyValuePair<string, string> handler in clientSideEvents.Handlers)
            {
                events.Add(ToJson(handler.Key) + ":" + handler.Value);
            }
            writer.Write("<script type=\"text/javascript\">dx.init(" + ToJson(ClientName) + "," + ToJson(ClientKind) + "," + ToJson(UniqueID) + ","
                + ToJson(ClientID) + "," + ToJson(ClientProperties()) + ",{" + string.Join(",", events.ToArray()) + "});</script>");
        }

        protected string RenderToString(Action<HtmlTextWriter> render)
        {
            StringWriter sw = new StringWriter();
            render(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        protected string ClientCall(string method)
        {
            return "window[" + ToJson(ClientName).Replace("\"", "'") + "]." + method;
        }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            callbackArgument = eventArgument;
        }

        string ICallbackEventHandler.GetCallbackResult()
        {
            return ProcessCallback(callbackArgument);
        }

        /// <summary>Handles a client callback; returns JSON with html, items and props for the client object.</summary>
        protected virtual string ProcessCallback(string argument)
        {
            return ToJson(new Dictionary<string, object> { { "props", ClientProperties() } });
        }

        /// <summary>The disabled and hidden attributes of the control's element.</summary>
        protected string StateAttributes()
        {
            return (!Enabled || !ClientEnabled ? " disabled=\"disabled\"" : "") + (!ClientVisible ? " style=\"display:none\"" : "");
        }
    }

    /// <summary>A control that binds DataSource or DataSourceID.</summary>
    public abstract class ASPxDataWebControlBase : ASPxWebControl
    {
        protected ASPxDataWebControlBase(HtmlTextWriterTag tag) : base(tag)
        {
        }

        public object DataSource { get; set; }

        public string DataSourceID
        {
            get { return (string)ViewState["DataSourceID"] ?? ""; }
            set { ViewState["DataSourceID"] = value; }
        }

        public event EventHandler DataBound;

        protected void OnDataBound()
        {
            if (DataBound != null)
            {
                DataBound(this, EventArgs.Empty);
            }
        }

        /// <summary>The bound data: the DataSource, or what the DataSourceID control selects.</summary>
        protected IEnumerable SelectData()
        {
            if (!string.IsNullOrEmpty(DataSourceID))
            {
                IDataSource source = (IDataSource)FindDataSource();
                IEnumerable result = null;
                // As on ASP.NET, a SqlDataSource without a SelectCommand selects nothing (Mono's would run an empty command).
                if (source is SqlDataSource && string.IsNullOrEmpty(((SqlDataSource)source).SelectCommand))
                {
                    return null;
                }
                source.GetView("").Select(DataSourceSelectArguments.Empty, delegate(IEnumerable data) { result = data; });
                return result;
            }
            return AsEnumerable(DataSource);
        }

        protected Control FindDataSource()
        {
            for (Control container = NamingContainer; container != null; container = container.NamingContainer)
            {
                Control found = container.FindControl(DataSourceID);
                if (found != null)
                {
                    return found;
                }
            }
            throw new InvalidOperationException("No data source control " + DataSourceID);
        }

        protected static IEnumerable AsEnumerable(object source)
        {
            if (source is System.Data.DataSet)
            {
                return ((System.Data.DataSet)source).Tables[0].DefaultView;
            }
            if (source is System.Data.DataTable)
            {
                return ((System.Data.DataTable)source).DefaultView;
            }
            return source as IEnumerable;
        }

        protected static object Eval(object item, string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return item;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(field, true);
            return property == null ? null : property.GetValue(item);
        }
    }
}

namespace DevExpress.Web.ASPxClasses.Internal
{
    /// <summary>Registers the client script (dx.js, embedded) once a page.</summary>
    public static class ClientScript
    {
        static string script;

        public static void Register(Control control)
        {
            Page page = control.Page;
            if (script == null)
            {
                using (StreamReader reader = new StreamReader(typeof(ClientScript).Assembly.GetManifestResourceStream("dx.js")))
                {
                    script = reader.ReadToEnd();
                }
            }
            page.ClientScript.RegisterClientScriptBlock(typeof(ClientScript), "dx", script, true);
            page.ClientScript.GetCallbackEventReference(control, "", "", "");
        }
    }
}
