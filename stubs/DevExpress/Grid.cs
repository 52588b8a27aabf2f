// Stands in for DevExpress's WinForms grid, which no registry serves: built on System.Windows.Forms.DataGridView,
// it holds only what this project calls.
namespace DevExpress.XtraGrid
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    public class GridControl : DataGridView
    {
        private BaseView mainView;

        public GridControl()
        {
            this.AutoGenerateColumns = false;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.ViewCollection = new List<BaseView>();
        }

        public List<BaseView> ViewCollection { get; private set; }

        public BaseView MainView
        {
            get
            {
                return this.mainView;
            }
            set
            {
                this.mainView = value;
                value.GridControl = this;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            // A cell counts as edited when its editor holds another value than the cell.
            if (!object.Equals(e.FormattedValue, this[e.ColumnIndex, e.RowIndex].FormattedValue))
            {
                BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
                ((GridView) this.MainView).RaiseValidatingEditor(args);
                // A refused value only keeps the editor open and sets the cell's ErrorText;
                // DevExpress by default also shows its own error message box.
                e.Cancel = !args.Valid;
                this[e.ColumnIndex, e.RowIndex].ErrorText = args.Valid ? string.Empty : args.ErrorText;
            }
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            GridColumn column = ((GridView) this.MainView).FocusedColumn;
            RepositoryItemGridLookUpEdit edit = column == null ? null : column.ColumnEdit as RepositoryItemGridLookUpEdit;
            if (edit != null && edit.TextEditStyle == TextEditStyles.Standard && e.Control is TextBox)
            {
                edit.Offer((TextBox) e.Control);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class GridColumn
    {
        public GridColumn(string fieldName)
        {
            this.Column = new DataGridViewTextBoxColumn();
            this.Column.Name = fieldName;
            this.Column.DataPropertyName = fieldName;
            this.Column.HeaderText = fieldName;
            this.OptionsColumn = new OptionsColumn(this.Column);
        }

        public string FieldName
        {
            get
            {
                return this.Column.DataPropertyName;
            }
        }

        public string Caption
        {
            get
            {
                return this.Column.HeaderText;
            }
            set
            {
                this.Column.HeaderText = value;
            }
        }

        public OptionsColumn OptionsColumn { get; private set; }

        public object ColumnEdit { get; set; }

        internal DataGridViewColumn Column { get; private set; }
    }

    public class OptionsColumn
    {
        private readonly DataGridViewColumn column;

        internal OptionsColumn(DataGridViewColumn column)
        {
            this.column = column;
        }

        public bool AllowEdit
        {
            get
            {
                return !this.column.ReadOnly;
            }
            set
            {
                this.column.ReadOnly = !value;
            }
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get
            {
                return this.Find(delegate(GridColumn column) { return column.FieldName == fieldName; });
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    using System;

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public enum ShowFilterPanelMode
    {
        Default,
        Never
    }

    public class BaseView
    {
        public string Name { get; set; }

        public GridControl GridControl { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            this.Value = value;
            this.Valid = true;
        }

        public object Value { get; set; }

        public bool Valid { get; set; }

        public string ErrorText { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using System.Data;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;

    public class GridOptions
    {
        /// <summary>
        /// No code here reads any of these options, so settings such as ShowAutoFilterRow,
        /// ShowFooter or EnterMoveNextColumn change nothing, unlike DevExpress.
        /// </summary>
        public bool EnterMoveNextColumn { get; set; }

        public bool InvertSelection { get; set; }

        public bool ColumnAutoWidth { get; set; }

        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }

        public bool ShowFooter { get; set; }

        public bool ShowGroupPanel { get; set; }

        public bool ShowAutoFilterRow { get; set; }
    }

    public class GridView : BaseView
    {
        public GridView()
        {
            this.Columns = new GridColumnCollection();
            this.OptionsNavigation = new GridOptions();
            this.OptionsSelection = new GridOptions();
            this.OptionsView = new GridOptions();
        }

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public GridColumnCollection Columns { get; private set; }

        public GridOptions OptionsNavigation { get; private set; }

        public GridOptions OptionsSelection { get; private set; }

        public GridOptions OptionsView { get; private set; }

        public int FocusedRowHandle
        {
            get
            {
                // With no current cell this gives -1, where DevExpress gives
                // GridControl.InvalidRowHandle; row handles here are plain DataGridView row
                // indexes.
                return this.GridControl.CurrentCell == null ? -1 : this.GridControl.CurrentCell.RowIndex;
            }
            set
            {
                this.GridControl.CurrentCell = this.GridControl[this.GridControl.CurrentCell == null ? 0 : this.GridControl.CurrentCell.ColumnIndex, value];
            }
        }

        public GridColumn FocusedColumn
        {
            get
            {
                DataGridViewCell cell = this.GridControl.CurrentCell;
                return cell == null ? null : this.Columns.Find(delegate(GridColumn column) { return column.Column == cell.OwningColumn; });
            }
            set
            {
                this.GridControl.CurrentCell = this.GridControl[value.Column.Index, this.FocusedRowHandle];
            }
        }

        public void PopulateColumns()
        {
            this.Columns.Clear();
            this.GridControl.Columns.Clear();
            DataTable table = this.GridControl.DataSource as DataTable;
            if (table == null)
            {
                return;
            }
            foreach (DataColumn dataColumn in table.Columns)
            {
                GridColumn column = new GridColumn(dataColumn.ColumnName);
                this.Columns.Add(column);
                this.GridControl.Columns.Add(column.Column);
            }
        }

        public void BestFitColumns()
        {
            this.GridControl.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        // The grid row that shows the DataTable row at dataSourceIndex, sorted or not.
        public int GetRowHandle(int dataSourceIndex)
        {
            DataRow row = ((DataTable) this.GridControl.DataSource).Rows[dataSourceIndex];
            foreach (DataGridViewRow gridRow in this.GridControl.Rows)
            {
                if (((DataRowView) gridRow.DataBoundItem).Row == row)
                {
                    return gridRow.Index;
                }
            }
            return -1;
        }

        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            ((DataRowView) this.GridControl.CurrentRow.DataBoundItem)[fieldName] = value;
        }

        internal void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e)
        {
            if (this.ValidatingEditor != null)
            {
                this.ValidatingEditor(this, e);
            }
        }
    }
}
