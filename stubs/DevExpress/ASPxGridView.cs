// Stand-in for the DevExpress ASP.NET control suite: the grid. It binds DataSource or DataSourceID,
// renders an HTML table, raises the row and command button events, edits rows in its edit form
// (or Templates.EditForm), filters by a filter row, and does all of it through client callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.Data;

namespace DevExpress.Web.ASPxGridView
{
    /// <summary>
    /// Imitates the DevExpress grid over a DataTable copy of its source. DataBind snapshots the
    /// rows, and Rows re-filters that copy on each read. Editing state, the filter-row flag and the
    /// keys the client saw travel in hidden form fields that OnInit reads back. CreateChildControls
    /// rebuilds the edit form after each edit-state change. Every callback ends by re-rendering the
    /// inner HTML and returning it as JSON.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : ASPxDataWebControlBase, INamingContainer
    {
        readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        readonly ASPxGridViewSettings settings = new ASPxGridViewSettings();
        readonly ASPxGridViewTemplates templates = new ASPxGridViewTemplates();
        int editingIndex = -1;
        string[] postedKeys;
        bool startingEdit;
        bool isNewRow;
        string rowError = "";
        DataTable data;
        bool filterCleared;
        GridViewEditFormTemplateContainer editForm;
        bool editorsInitialized;
        readonly Dictionary<GridViewDataColumn, ASPxEditBase> editors = new Dictionary<GridViewDataColumn, ASPxEditBase>();

        public ASPxGridView() : base(HtmlTextWriterTag.Div)
        {
        }

        protected override string ClientKind
        {
            get { return "grid"; }
        }

        #region Properties

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns
        {
            get { return columns; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewSettings Settings
        {
            get { return settings; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewTemplates Templates
        {
            get { return templates; }
        }

        public string KeyFieldName
        {
            get { return (string)ViewState["KeyFieldName"] ?? ""; }
            set { ViewState["KeyFieldName"] = value; }
        }

        public string FilterExpression
        {
            get { return (string)ViewState["FilterExpression"] ?? ""; }
            set
            {
                ViewState["FilterExpression"] = value;
                filterCleared = value == "";
            }
        }

        public int EditingRowVisibleIndex
        {
            get { return editingIndex; }
        }

        public bool IsEditing
        {
            get { return editingIndex >= 0 || isNewRow; }
        }

        public bool IsNewRowEditing
        {
            get { return isNewRow; }
        }

        #endregion

        #region Events

        public event ASPxGridViewTableRowEventHandler HtmlRowCreated;
        public event ASPxGridViewCommandButtonEventHandler CommandButtonInitialize;
        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxGridViewEditorEventHandler CellEditorInitialize;
        public event ASPxGridViewEditFormEventHandler HtmlEditFormCreated;
        public event ASPxGridViewTableFooterCellEventHandler HtmlFooterCellPrepared;
        public event ASPxGridViewClientJSPropertiesEventHandler CustomJSProperties;
        public event ASPxDataValidationEventHandler RowValidating;
        public event ASPxDataInsertingEventHandler RowInserting;
        public event ASPxDataUpdatingEventHandler RowUpdating;
        public event ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxStartRowEditingEventHandler StartRowEditing;
        public event ASPxStartRowEditingEventHandler CancelRowEditing;
        public event ASPxParseValueEventHandler ParseValue;

        protected override void OnCustomJSProperties(Dictionary<string, object> properties)
        {
            if (CustomJSProperties != null)
            {
                CustomJSProperties(this, new ASPxGridViewClientJSPropertiesEventArgs(properties));
            }
        }

        #endregion

        #region Data

        public override void DataBind()
        {
            IEnumerable source = SelectData();
            DataView view = source as DataView;
            if (view == null && source != null)
            {
                DataTable table = new DataTable();
                foreach (object item in source)
                {
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
                    if (table.Columns.Count == 0)
                    {
                        foreach (PropertyDescriptor property in properties)
                        {
                            table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
                        }
                    }
                    table.Rows.Add(properties.Cast<PropertyDescriptor>().Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
                }
                view = table.DefaultView;
            }
            data = view == null ? null : view.ToTable();
            OnDataBound();
        }

        /// <summary>The rows after FilterExpression and the filter row.</summary>
        DataView Filtered(DataTable table)
        {
            List<string> filters = new List<string>();
            if (FilterExpression != "")
            {
                filters.Add("(" + FilterExpression + ")");
            }
            if (settings.ShowFilterRow && !filterCleared)
            {
                foreach (GridViewDataColumn column in VisibleColumns.OfType<GridViewDataColumn>().Where(c => !string.IsNullOrEmpty(c.FieldName)))
                {
                    string value = FilterValue(column);
                    if (value != "" && table.Columns.Contains(column.FieldName))
                    {
                        filters.Add(DevExpress.Data.FilterCriteria.Contains(column.FieldName, value));
                    }
                }
            }
            DataView view = new DataView(table);
            // FilterExpression goes straight into DataView.RowFilter syntax here, so it has to be
            // written as ADO.NET filter text. DevExpress instead parses it in its own criteria
            // language, where functions such as Contains([Name], 'x') are valid but RowFilter
            // rejects them.
            view.RowFilter = string.Join(" AND ", filters.ToArray());
            return view;
        }

        DataView Rows
        {
            get
            {
                if (data == null && (DataSourceID != "" || DataSource != null))
                {
                    DataBind();
                }
                return Filtered(data ?? new DataTable());
            }
        }

        /// <summary>The header and the rows as the data columns show them (for the exporter).</summary>
        internal List<string[]> ExportRows()
        {
            List<GridViewDataColumn> shown = VisibleColumns.OfType<GridViewDataColumn>().Where(c => !string.IsNullOrEmpty(c.FieldName)).ToList();
            List<string[]> table = new List<string[]> { shown.Select(c => c.HeaderText).ToArray() };
            foreach (DataRowView row in Rows)
            {
                table.Add(shown.Select(c => row.Row.Table.Columns.Contains(c.FieldName) ? c.DisplayText(row[c.FieldName]) : "").ToArray());
            }
            return table;
        }

        public object GetRowValues(int visibleIndex, string fieldName)
        {
            DataView rows = Rows;
            return visibleIndex < 0 || visibleIndex >= rows.Count ? null : rows[visibleIndex][fieldName];
        }

        /// <summary>The grid keeps the order of its data; there is no sorting to clear.</summary>
        public void ClearSort()
        {
        }

        OrderedDictionary RowValues(int visibleIndex, bool keysOnly)
        {
            OrderedDictionary values = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
            if (keysOnly && postedKeys != null && visibleIndex >= 0 && visibleIndex < postedKeys.Length)
            {
                // the key of the row the client showed at that index
                values[KeyFieldName] = postedKeys[visibleIndex];
                return values;
            }
            DataView rows = Rows;
            if (visibleIndex < 0 || visibleIndex >= rows.Count)
            {
                return values;
            }
            foreach (DataColumn column in rows.Table.Columns)
            {
                if (!keysOnly || string.Equals(column.ColumnName, KeyFieldName, StringComparison.OrdinalIgnoreCase))
                {
                    values[keysOnly ? KeyFieldName : column.ColumnName] = rows[visibleIndex][column.ColumnName];
                }
            }
            return values;
        }

        #endregion

        #region Columns

        internal List<GridViewColumn> VisibleColumns
        {
            get
            {
                List<GridViewColumn> list = columns.Count > 0 || data == null ? columns.ToList() : AutoColumns();
                return list.Select((c, i) => new { c, i }).Where(x => x.c.Visible)
                    .OrderBy(x => x.c.VisibleIndex < 0 ? x.i : x.c.VisibleIndex).Select(x => x.c).ToList();
            }
        }

        List<GridViewColumn> AutoColumns()
        {
            return data.Columns.Cast<DataColumn>().Select(c => (GridViewColumn)new GridViewDataTextColumn { FieldName = c.ColumnName }).ToList();
        }

        string FilterValue(GridViewDataColumn column)
        {
            return Page == null || !Page.IsPostBack || filterCleared ? "" : (Page.Request.Form[UniqueID + "$F" + columns.IndexOf(column)] ?? "").Trim();
        }

        #endregion

        #region Editing

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page.IsPostBack)
            {
                string[] state = (Page.Request.Form[UniqueID + "$State"] ?? "-1|0|0").Split('|');
                editingIndex = int.Parse(state[0]);
                isNewRow = state[1] == "1";
                settings.ShowFilterRow |= state.Length > 2 && state[2] == "1";
                string keys = Page.Request.Form[UniqueID + "$Keys"];
                postedKeys = keys == null ? null : new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<string[]>(keys);
            }
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            editors.Clear();
            editForm = null;
            editorsInitialized = false;
            if (!IsEditing)
            {
                return;
            }
            // the row's values fill the editors when the edit starts; later they come from the post
            DataView rows = data == null && !startingEdit ? null : Rows;
            object dataItem = !isNewRow && rows != null && editingIndex < rows.Count ? rows[editingIndex] : null;
            editForm = new GridViewEditFormTemplateContainer(this, editingIndex, dataItem) { ID = "DXEditForm", ClientIDMode = ClientIDMode.AutoID };
            if (templates.EditForm != null)
            {
                templates.EditForm.InstantiateIn(editForm);
            }
            else
            {
                foreach (GridViewDataColumn column in VisibleColumns.OfType<GridViewDataColumn>().Where(c => !c.ReadOnly))
                {
                    ASPxEditBase editor = column.CreateEditor();
                    editor.ID = "DXEditor" + columns.IndexOf(column);
                    if (dataItem != null && ((DataRowView)dataItem).Row.Table.Columns.Contains(column.FieldName))
                    {
                        object value = ((DataRowView)dataItem)[column.FieldName];
                        editor.Value = value == DBNull.Value ? null : value is DateTime ? value : Convert.ToString(value, CultureInfo.CurrentCulture);
                    }
                    editForm.Controls.Add(editor);
                    editors[column] = editor;
                }
            }
            Controls.Add(editForm);
            if (dataItem != null)
            {
                InitializeEditors();
                editForm.DataBind();
            }
        }

        /// <summary>Raises CellEditorInitialize for each editor once, before the editors are bound.</summary>
        void InitializeEditors()
        {
            foreach (KeyValuePair<GridViewDataColumn, ASPxEditBase> editor in editors)
            {
                if (CellEditorInitialize != null)
                {
                    CellEditorInitialize(this, new ASPxGridViewEditorEventArgs(editor.Key, editor.Value));
                }
            }
            editorsInitialized = true;
        }

        void Restart()
        {
            ChildControlsCreated = false;
            EnsureChildControls();
        }

        public void StartEdit(int visibleIndex)
        {
            if (StartRowEditing != null)
            {
                StartRowEditing(this, new ASPxStartRowEditingEventArgs());
            }
            editingIndex = visibleIndex;
            isNewRow = false;
            rowError = "";
            startingEdit = true;
            Restart();
            startingEdit = false;
        }

        public void AddNewRow()
        {
            editingIndex = -1;
            isNewRow = true;
            rowError = "";
            Restart();
        }

        public void CancelEdit()
        {
            editingIndex = -1;
            isNewRow = false;
            rowError = "";
            Restart();
        }

        public Control FindEditFormTemplateControl(string id)
        {
            EnsureChildControls();
            return editForm == null ? null : editForm.FindControl(id);
        }

        /// <summary>The edited values: each editor's, or the template controls named by the columns' fields.</summary>
        OrderedDictionary EditedValues()
        {
            EnsureChildControls();
            OrderedDictionary values = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<GridViewDataColumn, ASPxEditBase> editor in editors)
            {
                values[editor.Key.FieldName] = Parse(editor.Key.FieldName, editor.Value.Value);
            }
            IBindableTemplate bindable = templates.EditForm as IBindableTemplate;
            if (bindable != null && editForm != null)
            {
                foreach (DictionaryEntry entry in bindable.ExtractValues(editForm))
                {
                    values[entry.Key] = Parse((string)entry.Key, entry.Value);
                }
            }
            foreach (object key in values.Keys.Cast<object>().ToList())
            {
                if (values[key] is string && (string)values[key] == "")
                {
                    values[key] = null;
                }
            }
            return values;
        }

        object Parse(string fieldName, object value)
        {
            if (ParseValue == null)
            {
                return value;
            }
            ASPxParseValueEventArgs args = new ASPxParseValueEventArgs(fieldName, value);
            ParseValue(this, args);
            return args.Value;
        }

        bool Validate(OrderedDictionary keys, OrderedDictionary newValues)
        {
            ASPxDataValidationEventArgs args = new ASPxDataValidationEventArgs(keys, newValues);
            if (RowValidating != null)
            {
                RowValidating(this, args);
            }
            rowError = args.RowError ?? "";
            return rowError == "";
        }

        public void DoRowValidation()
        {
            Validate(RowValues(editingIndex, true), EditedValues());
        }

        public void UpdateEdit()
        {
            OrderedDictionary keys = RowValues(editingIndex, true);
            OrderedDictionary newValues = EditedValues();
            if (!Validate(keys, newValues))
            {
                return;
            }
            bool wasNew = isNewRow;
            bool cancel;
            if (wasNew)
            {
                ASPxDataInsertingEventArgs args = new ASPxDataInsertingEventArgs(newValues);
                if (RowInserting != null)
                {
                    RowInserting(this, args);
                }
                cancel = args.Cancel;
                // With only DataSource set and no DataSourceID, an uncancelled insert changes
                // nothing here, yet the edit still ends without error. DevExpress throws in that
                // case unless a RowInserting handler sets Cancel.
                if (!cancel && DataSourceID != "")
                {
                    ((IDataSource)FindDataSource()).GetView("").Insert(args.NewValues, delegate { return true; });
                }
            }
            else
            {
                ASPxDataUpdatingEventArgs args = new ASPxDataUpdatingEventArgs(keys, RowValues(editingIndex, false), newValues);
                if (RowUpdating != null)
                {
                    RowUpdating(this, args);
                }
                cancel = args.Cancel;
                // An uncancelled update without a DataSourceID is silently dropped here.
                // DevExpress throws unless a RowUpdating handler sets Cancel.
                if (!cancel && DataSourceID != "")
                {
                    ((IDataSource)FindDataSource()).GetView("").Update(args.Keys, args.NewValues, args.OldValues, delegate { return true; });
                }
            }
            if (!cancel)
            {
                CancelEdit();
            }
            if (DataSourceID != "")
            {
                DataBind();
            }
        }

        public void DeleteRow(int visibleIndex)
        {
            ASPxDataDeletingEventArgs args = new ASPxDataDeletingEventArgs(RowValues(visibleIndex, true), RowValues(visibleIndex, false));
            if (RowDeleting != null)
            {
                RowDeleting(this, args);
            }
            // An uncancelled delete without a DataSourceID does nothing in this stub. DevExpress
            // throws unless a RowDeleting handler sets Cancel.
            if (!args.Cancel && DataSourceID != "")
            {
                ((IDataSource)FindDataSource()).GetView("").Delete(args.Keys, args.Values, delegate { return true; });
                DataBind();
            }
        }

        #endregion

        #region Callbacks

        protected override string ProcessCallback(string argument)
        {
            string command = argument.Split('|')[0];
            string parameter = argument.Length > command.Length ? argument.Substring(command.Length + 1) : "";
            switch (command)
            {
                case "CUSTOM":
                    if (CustomCallback != null)
                    {
                        CustomCallback(this, new ASPxGridViewCustomCallbackEventArgs(parameter));
                    }
                    break;
                case "STARTEDIT":
                    StartEdit(int.Parse(parameter));
                    break;
                case "ADDNEW":
                    AddNewRow();
                    break;
                case "UPDATE":
                    UpdateEdit();
                    break;
                case "CANCEL":
                    if (CancelRowEditing != null)
                    {
                        CancelRowEditing(this, new ASPxStartRowEditingEventArgs());
                    }
                    CancelEdit();
                    break;
                case "DELETE":
                    DeleteRow(int.Parse(parameter));
                    break;
            }
            string html = RenderToString(RenderInner);
            return ToJson(new Dictionary<string, object> { { "html", html }, { "props", ClientProperties() } });
        }

        #endregion

        #region Rendering

        internal string CommandLink(string call, string text, bool enabled)
        {
            return enabled
                ? "<a href=\"javascript:void(0)\" onclick=\"" + HttpUtility.HtmlAttributeEncode(ClientCall(call)) + "\">" + HttpUtility.HtmlEncode(text) + "</a> "
                : "<a disabled=\"disabled\">" + HttpUtility.HtmlEncode(text) + "</a> ";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">");
            RenderInner(writer);
            writer.Write("</div>");
            RenderClientObject(writer);
        }

        void RenderInner(HtmlTextWriter writer)
        {
            DataView view = Rows;
            List<GridViewColumn> visible = VisibleColumns;
            writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$State\" value=\"" + editingIndex + "|" + (isNewRow ? 1 : 0) + "|" + (settings.ShowFilterRow ? 1 : 0) + "\" />");
            if (KeyFieldName != "")
            {
                List<string> keys = view.Cast<DataRowView>().Select(r => r.Row.Table.Columns.Contains(KeyFieldName) ? Convert.ToString(r[KeyFieldName], CultureInfo.InvariantCulture) : "").ToList();
                writer.Write("<input type=\"hidden\" name=\"" + UniqueID + "$Keys\" value=\"" + HttpUtility.HtmlAttributeEncode(ToJson(keys)) + "\" />");
            }
            writer.Write("<table class=\"dxgvTable\" border=\"1\" cellspacing=\"0\" cellpadding=\"3\">");
            writer.Write("<tr class=\"dxgvHeader\">");
            foreach (GridViewColumn column in visible)
            {
                GridViewCommandColumn command = column as GridViewCommandColumn;
                writer.Write("<th>" + HttpUtility.HtmlEncode(column.HeaderText)
                    + (command != null && command.NewButton.Visible ? CommandLink("AddNewRow()", command.NewButton.Text, true) : "") + "</th>");
            }
            writer.Write("</tr>");
            if (settings.ShowFilterRow && !filterCleared)
            {
                writer.Write("<tr class=\"dxgvFilterRow\">");
                foreach (GridViewColumn column in visible)
                {
                    GridViewDataColumn data = column as GridViewDataColumn;
                    writer.Write("<td>" + (data == null || string.IsNullOrEmpty(data.FieldName) ? "" : "<input type=\"text\" name=\"" + UniqueID + "$F" + columns.IndexOf(data) + "\" value=\""
                        + HttpUtility.HtmlAttributeEncode(FilterValue(data)) + "\" onkeydown=\"if(event.keyCode==13){"
                        + HttpUtility.HtmlAttributeEncode(ClientCall("ApplyFilter()")) + ";return false;}\" />") + "</td>");
                }
                writer.Write("</tr>");
            }
            if (isNewRow)
            {
                RenderEditForm(writer, visible.Count);
            }
            // Every filtered row is written out, with no pager. DevExpress pages by default,
            // showing ten rows per page.
            for (int i = 0; i < view.Count; i++)
            {
                if (i == editingIndex)
                {
                    RenderEditForm(writer, visible.Count);
                }
                else
                {
                    RenderRow(writer, visible, view[i], i);
                }
            }
            if (view.Count == 0)
            {
                writer.Write("<tr class=\"dxgvEmptyDataRow\"><td colspan=\"" + Math.Max(visible.Count, 1) + "\">No data to display</td></tr>");
            }
            writer.Write("</table>");
        }

        void RenderRow(HtmlTextWriter writer, List<GridViewColumn> visible, DataRowView row, int visibleIndex)
        {
            TableRow tr = new TableRow();
            tr.CssClass = "dxgvDataRow";
            List<GridViewCommandColumn> commands = new List<GridViewCommandColumn>();
            foreach (GridViewColumn column in visible)
            {
                TableCell cell = new TableCell();
                GridViewDataColumn data = column as GridViewDataColumn;
                if (data != null && data.DataItemTemplate != null)
                {
                    PlaceHolder holder = new PlaceHolder();
                    data.DataItemTemplate.InstantiateIn(holder);
                    cell.Text = RenderToString(holder.RenderControl);
                }
                else if (data != null)
                {
                    object value = row.Row.Table.Columns.Contains(data.FieldName ?? "") ? row[data.FieldName] : null;
                    cell.Text = HttpUtility.HtmlEncode(data.DisplayText(value));
                }
                tr.Cells.Add(cell);
                commands.Add(column as GridViewCommandColumn);
            }
            if (HtmlRowCreated != null)
            {
                HtmlRowCreated(this, new ASPxGridViewTableRowEventArgs(GridViewRowType.Data, visibleIndex, tr, row));
            }
            for (int i = 0; i < commands.Count && i < tr.Cells.Count; i++)
            {
                if (commands[i] != null)
                {
                    tr.Cells[i].Text = CommandButtons(commands[i], visibleIndex, tr.Cells[i].Enabled);
                }
            }
            tr.RenderControl(writer);
        }

        string CommandButtons(GridViewCommandColumn column, int visibleIndex, bool cellEnabled)
        {
            string html = "";
            html += CommandButton(column.EditButton, visibleIndex, "StartEditRow(" + visibleIndex + ")", cellEnabled);
            html += CommandButton(column.DeleteButton, visibleIndex, "DeleteRow(" + visibleIndex + ")", cellEnabled);
            return html;
        }

        string CommandButton(GridViewCommandColumnButton button, int visibleIndex, string call, bool cellEnabled)
        {
            if (!button.Visible)
            {
                return "";
            }
            ASPxGridViewCommandButtonEventArgs args = new ASPxGridViewCommandButtonEventArgs(visibleIndex);
            if (CommandButtonInitialize != null)
            {
                CommandButtonInitialize(this, args);
            }
            return args.Visible ? CommandLink(call, button.Text, args.Enabled && cellEnabled) : "";
        }

        void RenderEditForm(HtmlTextWriter writer, int columnCount)
        {
            EnsureChildControls();
            if (editForm == null)
            {
                return;
            }
            if (!editorsInitialized)
            {
                InitializeEditors();
            }
            foreach (KeyValuePair<GridViewDataColumn, ASPxEditBase> editor in editors)
            {
                if (editor.Value is ASPxComboBox)
                {
                    ((ASPxComboBox)editor.Value).EnsureDataBound();
                }
            }
            if (HtmlEditFormCreated != null)
            {
                HtmlEditFormCreated(this, new ASPxGridViewEditFormEventArgs(editForm));
            }
            writer.Write("<tr class=\"dxgvEditFormRow\"><td colspan=\"" + Math.Max(columnCount, 1) + "\">");
            if (templates.EditForm != null)
            {
                editForm.RenderControl(writer);
            }
            else
            {
                writer.Write("<table class=\"dxgvEditForm\">");
                foreach (KeyValuePair<GridViewDataColumn, ASPxEditBase> editor in editors)
                {
                    writer.Write("<tr><td>" + HttpUtility.HtmlEncode(editor.Key.HeaderText) + "</td><td>");
                    editor.Value.RenderControl(writer);
                    writer.Write("</td></tr>");
                }
                writer.Write("</table>");
                writer.Write(CommandLink("UpdateEdit()", "Update", true) + CommandLink("CancelEdit()", "Cancel", true));
            }
            if (rowError != "")
            {
                writer.Write("<div class=\"dxgvEditFormError\">" + HttpUtility.HtmlEncode(rowError) + "</div>");
            }
            writer.Write("</td></tr>");
        }

        #endregion
    }
}
