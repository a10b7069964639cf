// Stand-in for the DevExpress ASP.NET control suite: the grid's columns, settings and templates as
// the markup declares them.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxEditors;

namespace DevExpress.Web.ASPxGridView
{
    public abstract class GridViewColumn
    {
        protected GridViewColumn()
        {
            Visible = true;
            VisibleIndex = -1;
        }

        public string Caption { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }

        internal virtual string HeaderText
        {
            get { return Caption ?? ""; }
        }
    }

    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
    }

    public class EditPropertiesBase
    {
        public string DisplayFormatString { get; set; }
    }

    /// <summary>
    /// Only a data-source binding is kept; DevExpress combo box properties also hold a declared
    /// Items list, which this stub lacks.
    /// </summary>
    public class ComboBoxProperties : EditPropertiesBase
    {
        public string DataSourceID { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public string FieldName { get; set; }
        public bool ReadOnly { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(Control))]
        public ITemplate DataItemTemplate { get; set; }

        internal override string HeaderText
        {
            get { return Caption ?? FieldName ?? ""; }
        }

        internal virtual EditPropertiesBase EditProperties
        {
            get { return null; }
        }

        internal virtual ASPxEditBase CreateEditor()
        {
            return new ASPxTextBox();
        }

        internal virtual string DisplayText(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "";
            }
            string format = EditProperties == null ? null : EditProperties.DisplayFormatString;
            if (!string.IsNullOrEmpty(format))
            {
                return string.Format(CultureInfo.CurrentCulture, format.Contains("{") ? format : "{0:" + format + "}", value);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class GridViewDataTextColumn : GridViewDataColumn
    {
        readonly EditPropertiesBase properties = new EditPropertiesBase();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditPropertiesBase PropertiesTextEdit
        {
            get { return properties; }
        }

        internal override EditPropertiesBase EditProperties
        {
            get { return properties; }
        }
    }

    public class GridViewDataDateColumn : GridViewDataColumn
    {
        readonly EditPropertiesBase properties = new EditPropertiesBase { DisplayFormatString = "d" };

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditPropertiesBase PropertiesDateEdit
        {
            get { return properties; }
        }

        internal override EditPropertiesBase EditProperties
        {
            get { return properties; }
        }

        internal override ASPxEditBase CreateEditor()
        {
            return new ASPxDateEdit();
        }
    }

    public class GridViewDataComboBoxColumn : GridViewDataColumn
    {
        readonly ComboBoxProperties properties = new ComboBoxProperties();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ComboBoxProperties PropertiesComboBox
        {
            get { return properties; }
        }

        internal override EditPropertiesBase EditProperties
        {
            get { return properties; }
        }

        internal override ASPxEditBase CreateEditor()
        {
            ASPxComboBox combo = new ASPxComboBox();
            combo.DataSourceID = properties.DataSourceID ?? "";
            combo.TextField = properties.TextField;
            combo.ValueField = properties.ValueField;
            return combo;
        }
    }

    public class GridViewCommandColumnButton
    {
        public bool Visible { get; set; }
        public string Text { get; set; }
    }

    public class GridViewCommandColumn : GridViewColumn
    {
        readonly GridViewCommandColumnButton edit = new GridViewCommandColumnButton { Text = "Edit" };
        readonly GridViewCommandColumnButton create = new GridViewCommandColumnButton { Text = "New" };
        readonly GridViewCommandColumnButton delete = new GridViewCommandColumnButton { Text = "Delete" };

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewCommandColumnButton EditButton { get { return edit; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewCommandColumnButton NewButton { get { return create; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewCommandColumnButton DeleteButton { get { return delete; } }
    }

    /// <summary>
    /// Only ShowFilterRow is kept, while the DevExpress grid settings carry many more options, none
    /// of which the markup can set here.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ASPxGridViewSettings
    {
        public bool ShowFilterRow { get; set; }
    }

    public class ASPxGridViewTemplates
    {
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewEditFormTemplateContainer), BindingDirection.TwoWay)]
        public ITemplate EditForm { get; set; }
    }

    /// <summary>Holds the edit form (the template's controls, or one editor a column).</summary>
    public class GridViewEditFormTemplateContainer : WebControl, INamingContainer, IDataItemContainer
    {
        public GridViewEditFormTemplateContainer(ASPxGridView grid, int visibleIndex, object dataItem) : base(HtmlTextWriterTag.Div)
        {
            Grid = grid;
            VisibleIndex = visibleIndex;
            DataItem = dataItem;
        }

        public ASPxGridView Grid { get; private set; }
        public int VisibleIndex { get; private set; }
        public object DataItem { get; private set; }
        public int DataItemIndex { get { return VisibleIndex; } }
        public int DisplayIndex { get { return VisibleIndex; } }
    }

    /// <summary>
    /// Only the Update and Cancel buttons can be replaced here; DevExpress also has replacement
    /// types for the edit form's editors and content.
    /// </summary>
    public enum TemplateReplacementType { EditFormUpdateButton, EditFormCancelButton }

    /// <summary>Stands in a template for one of the grid's own parts (the Update or Cancel button).</summary>
    public class ASPxGridViewTemplateReplacement : Control
    {
        public TemplateReplacementType ReplacementType { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            GridViewEditFormTemplateContainer container = (GridViewEditFormTemplateContainer)NamingContainer;
            writer.Write(ReplacementType == TemplateReplacementType.EditFormCancelButton
                ? container.Grid.CommandLink("CancelEdit()", "Cancel", true)
                : container.Grid.CommandLink("UpdateEdit()", "Update", true));
        }
    }
}
