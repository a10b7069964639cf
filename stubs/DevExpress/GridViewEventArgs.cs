// Stand-in for the DevExpress ASP.NET control suite: the grid's and the data events' argument types.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxGridView;

namespace DevExpress.Web.Data
{
    public class ASPxDataValidationEventArgs : EventArgs
    {
        public ASPxDataValidationEventArgs(OrderedDictionary keys, OrderedDictionary newValues)
        {
            Keys = keys;
            NewValues = newValues;
            RowError = "";
        }

        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary NewValues { get; private set; }
        public string RowError { get; set; }
    }

    public class ASPxDataInsertingEventArgs : EventArgs
    {
        public ASPxDataInsertingEventArgs(OrderedDictionary newValues)
        {
            NewValues = newValues;
        }

        public OrderedDictionary NewValues { get; private set; }
        public bool Cancel { get; set; }
    }

    public class ASPxDataUpdatingEventArgs : ASPxDataInsertingEventArgs
    {
        public ASPxDataUpdatingEventArgs(OrderedDictionary keys, OrderedDictionary oldValues, OrderedDictionary newValues) : base(newValues)
        {
            Keys = keys;
            OldValues = oldValues;
        }

        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary OldValues { get; private set; }
    }

    public class ASPxDataDeletingEventArgs : EventArgs
    {
        public ASPxDataDeletingEventArgs(OrderedDictionary keys, OrderedDictionary values)
        {
            Keys = keys;
            Values = values;
        }

        public OrderedDictionary Keys { get; private set; }
        public OrderedDictionary Values { get; private set; }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// This type is empty here; the DevExpress version carries the edited row's key and a Cancel
    /// flag.
    /// </summary>
    public class ASPxStartRowEditingEventArgs : EventArgs
    {
    }

    public class ASPxParseValueEventArgs : EventArgs
    {
        public ASPxParseValueEventArgs(string fieldName, object value)
        {
            FieldName = fieldName;
            Value = value;
        }

        public string FieldName { get; private set; }
        public object Value { get; set; }
    }

    public delegate void ASPxDataValidationEventHandler(object sender, ASPxDataValidationEventArgs e);
    public delegate void ASPxDataInsertingEventHandler(object sender, ASPxDataInsertingEventArgs e);
    public delegate void ASPxDataUpdatingEventHandler(object sender, ASPxDataUpdatingEventArgs e);
    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);
    public delegate void ASPxStartRowEditingEventHandler(object sender, ASPxStartRowEditingEventArgs e);
    public delegate void ASPxParseValueEventHandler(object sender, ASPxParseValueEventArgs e);
}

namespace DevExpress.Web.ASPxGridView
{
    /// <summary>
    /// Data is the only row type here; DevExpress also distinguishes group, header, footer and
    /// edit-form rows, among others.
    /// </summary>
    public enum GridViewRowType { Data }

    public class ASPxGridViewTableRowEventArgs : EventArgs
    {
        readonly DataRowView row;

        public ASPxGridViewTableRowEventArgs(GridViewRowType rowType, int visibleIndex, TableRow tableRow, DataRowView row)
        {
            RowType = rowType;
            VisibleIndex = visibleIndex;
            Row = tableRow;
            this.row = row;
        }

        public GridViewRowType RowType { get; private set; }
        public int VisibleIndex { get; private set; }
        public TableRow Row { get; private set; }

        public object GetValue(string fieldName)
        {
            return row == null || !row.Row.Table.Columns.Contains(fieldName) ? null : row[fieldName];
        }
    }

    public class ASPxGridViewCommandButtonEventArgs : EventArgs
    {
        public ASPxGridViewCommandButtonEventArgs(int visibleIndex)
        {
            VisibleIndex = visibleIndex;
            Enabled = true;
            Visible = true;
        }

        public int VisibleIndex { get; private set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters)
        {
            Parameters = parameters;
        }

        public string Parameters { get; private set; }
    }

    public class ASPxGridViewEditorEventArgs : EventArgs
    {
        public ASPxGridViewEditorEventArgs(GridViewDataColumn column, ASPxEditors.ASPxEditBase editor)
        {
            Column = column;
            Editor = editor;
        }

        public GridViewDataColumn Column { get; private set; }
        public ASPxEditors.ASPxEditBase Editor { get; private set; }
    }

    public class ASPxGridViewEditFormEventArgs : EventArgs
    {
        public ASPxGridViewEditFormEventArgs(WebControl editForm)
        {
            EditForm = editForm;
        }

        public WebControl EditForm { get; private set; }
    }

    /// <summary>
    /// This type is empty here; the DevExpress version exposes the footer cell, its column and the
    /// row index.
    /// </summary>
    public class ASPxGridViewTableFooterCellEventArgs : EventArgs
    {
    }

    public class ASPxGridViewClientJSPropertiesEventArgs : ASPxClasses.CustomJSPropertiesEventArgs
    {
        public ASPxGridViewClientJSPropertiesEventArgs(Dictionary<string, object> properties) : base(properties)
        {
        }
    }

    public delegate void ASPxGridViewTableRowEventHandler(object sender, ASPxGridViewTableRowEventArgs e);
    public delegate void ASPxGridViewCommandButtonEventHandler(object sender, ASPxGridViewCommandButtonEventArgs e);
    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);
    public delegate void ASPxGridViewEditorEventHandler(object sender, ASPxGridViewEditorEventArgs e);
    public delegate void ASPxGridViewEditFormEventHandler(object sender, ASPxGridViewEditFormEventArgs e);
    public delegate void ASPxGridViewTableFooterCellEventHandler(object sender, ASPxGridViewTableFooterCellEventArgs e);
    public delegate void ASPxGridViewClientJSPropertiesEventHandler(object sender, ASPxGridViewClientJSPropertiesEventArgs e);
}
