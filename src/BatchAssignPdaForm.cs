/*
 * Lets the user split a table of bill rows into groups chosen from a lookup of assignment
 * conditions, and give each group a handheld machine ID before confirming. The constructor stores
 * the source rows, and Load fills the condition lookup and sets its first value. Each change of
 * condition rebuilds the grid from the stored rows, with only the MachineID column editable
 * through a machine lookup. Editor validation checks each typed ID against that lookup and fills
 * in the machine name. Assign returns OK only when every grouped row has a machine, and the caller
 * then reads the grouped table and the chosen condition.
 */
namespace Torvoza.Wms
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraLayout;
    using Torvoza.Common;
    using Torvoza.Controls;
    using Torvoza.Core;
    using Torvoza.Eip;
    using Torvoza.Fgs.Agent;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A modal dialog whose result is the edited grouped table, read through ReturnTable after it
    /// closes with OK.
    /// </summary>
    public class BatchAssignPdaForm : Torvoza.Controls.Form
    {
        private LookUpEdit lueGroupBy;
        private LayoutControl layoutControl1;
        private LayoutControlGroup layoutControlGroup1;
        private SimpleButton btnAssign;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private DevGridControl dgList;
        private DevGridView gvList;
        private GridView gridView3;
        private LayoutControlItem layoutControlItem3;
        private EmptySpaceItem emptySpaceItem1;
        private EmptySpaceItem emptySpaceItem2;
        private SimpleButton btnCancel;
        private LayoutControlItem layoutControlItem4;
        /// <summary>
        /// The ungrouped rows given by the caller; every grouping is rebuilt from this table, not
        /// from the grid's current table.
        /// </summary>
        private DataTable _DataSource = null;
        /// <summary>
        /// Read whenever the grid is rebuilt, so it must be set before the form loads for the first
        /// grouping to get the outbound bill caption.
        /// </summary>
        public bool _IsDownAssign = false;
        private IContainer components = null;

        public BatchAssignPdaForm(DataTable dataSource)
        {
            this.InitializeComponent();
            this._DataSource = dataSource;
        }

        private void BatchAssignPdaForm_Load(object sender, EventArgs e)
        {
            // The lookup's IDs are the condition codes that lueGroupBy_EditValueChanged compares
            // as text, "0" through "4".
            DataTable table = Generic.SelectTableDataByID("DictInternalKey", "ID,Data", "Type", "AssignCondition");
            this.lueGroupBy.Properties.DataSource = table;
            this.lueGroupBy.Properties.ValueMember = "ID";
            this.lueGroupBy.Properties.DisplayMember = "Data";
            this.lueGroupBy.Properties.PopulateColumns();
            this.lueGroupBy.Properties.NullText = "";
            this.lueGroupBy.Properties.ShowHeader = false;
            this.lueGroupBy.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            // Setting the value here raises EditValueChanged, so the grid is first built during
            // Load.
            this.lueGroupBy.EditValue = (short) 0;
        }

        private void btnAssign_Click(object sender, EventArgs e)
        {
            // The filter treats a null MachineID and an empty one alike, so the first row still
            // missing a machine is found.
            DataRow row = GenericCommon.GetDataRowByDataTableSelect((DataTable) this.dgList.DataSource, "IsNull(MachineID, '') = ''");
            if (row != null)
            {
                // IndexOf gives the row's position in the data table, and GetRowHandle maps that
                // to the view's handle, which can differ once the grid is sorted.
                this.gvList.FocusedRowHandle = this.gvList.GetRowHandle(((DataTable) this.dgList.DataSource).Rows.IndexOf(row));
                this.gvList.FocusedColumn = this.gvList.Columns["MachineID"];
                BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "请输入机器编号"), "");
            }
            else
            {
                // On a form shown as a dialog, setting DialogResult closes it with OK, and the
                // edited grid table stays readable through ReturnTable.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing a dialog this way leaves DialogResult as Cancel, so the caller can tell it
            // apart from an assignment.
            base.Close();
        }

        private void dgList_DataSourceChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lueGroupBy = new LookUpEdit();
            this.layoutControl1 = new LayoutControl();
            this.btnCancel = new SimpleButton();
            this.dgList = new DevGridControl();
            this.gvList = new DevGridView();
            this.gridView3 = new GridView();
            this.btnAssign = new SimpleButton();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem3 = new LayoutControlItem();
            this.layoutControlItem2 = new LayoutControlItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            this.emptySpaceItem2 = new EmptySpaceItem();
            this.layoutControlItem4 = new LayoutControlItem();
            this.lueGroupBy.Properties.BeginInit();
            this.layoutControl1.BeginInit();
            this.layoutControl1.SuspendLayout();
            this.dgList.BeginInit();
            this.gvList.BeginInit();
            this.gridView3.BeginInit();
            this.layoutControlGroup1.BeginInit();
            this.layoutControlItem1.BeginInit();
            this.layoutControlItem3.BeginInit();
            this.layoutControlItem2.BeginInit();
            this.emptySpaceItem1.BeginInit();
            this.emptySpaceItem2.BeginInit();
            this.layoutControlItem4.BeginInit();
            base.SuspendLayout();
            this.lueGroupBy.Location = new Point(60, 7);
            this.lueGroupBy.Name = "lueGroupBy";
            this.lueGroupBy.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Delete) });
            this.lueGroupBy.Size = new Size(0xd0, 0x15);
            this.lueGroupBy.StyleController = this.layoutControl1;
            this.lueGroupBy.TabIndex = 0;
            this.lueGroupBy.EditValueChanged += new EventHandler(this.lueGroupBy_EditValueChanged);
            this.layoutControl1.AllowCustomizationMenu = false;
            this.layoutControl1.Appearance.DisabledLayoutGroupCaption.ForeColor = SystemColors.GrayText;
            this.layoutControl1.Appearance.DisabledLayoutGroupCaption.Options.UseForeColor = true;
            this.layoutControl1.Appearance.DisabledLayoutItem.ForeColor = SystemColors.GrayText;
            this.layoutControl1.Appearance.DisabledLayoutItem.Options.UseForeColor = true;
            this.layoutControl1.Controls.Add(this.btnCancel);
            this.layoutControl1.Controls.Add(this.dgList);
            this.layoutControl1.Controls.Add(this.btnAssign);
            this.layoutControl1.Controls.Add(this.lueGroupBy);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new Size(0x339, 0x1ca);
            this.layoutControl1.TabIndex = 1;
            this.layoutControl1.Text = "layoutControl1";
            this.btnCancel.AutoSizeInLayoutControl = true;
            this.btnCancel.Location = new Point(0x2f5, 0x1ad);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x3e, 0x17);
            this.btnCancel.StyleController = this.layoutControl1;
            this.btnCancel.TabIndex = 0x18;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.dgList.Location = new Point(7, 0x27);
            this.dgList.MainView = this.gvList;
            this.dgList.Name = "dgList";
            this.dgList.Size = new Size(0x32c, 0x17b);
            this.dgList.TabIndex = 0x17;
            this.dgList.ViewCollection.AddRange(new BaseView[] { this.gvList, this.gridView3 });
            this.dgList.DataSourceChanged += new EventHandler(this.dgList_DataSourceChanged);
            this.gvList.AllowAddRow = false;
            this.gvList.AllowDeleteRow = false;
            this.gvList.GridControl = this.dgList;
            this.gvList.Name = "gvList";
            this.gvList.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvList.OptionsSelection.InvertSelection = true;
            this.gvList.OptionsView.ColumnAutoWidth = false;
            this.gvList.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gvList.OptionsView.ShowFooter = true;
            this.gvList.OptionsView.ShowGroupPanel = false;
            this.gvList.ShowDeleteMessage = true;
            this.gvList.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.gvList_ValidatingEditor);
            this.gridView3.GridControl = this.dgList;
            this.gridView3.Name = "gridView3";
            this.btnAssign.AutoSizeInLayoutControl = true;
            this.btnAssign.Location = new Point(0x2ab, 0x1ad);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new Size(0x3f, 0x17);
            this.btnAssign.StyleController = this.layoutControl1;
            this.btnAssign.TabIndex = 4;
            this.btnAssign.Text = "分配(&A)";
            this.btnAssign.Click += new EventHandler(this.btnAssign_Click);
            this.layoutControlGroup1.CustomizationFormText = "Root";
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { this.layoutControlItem1, this.layoutControlItem3, this.layoutControlItem2, this.emptySpaceItem1, this.emptySpaceItem2, this.layoutControlItem4 });
            this.layoutControlGroup1.Location = new Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new Size(0x339, 0x1ca);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Text = "Root";
            this.layoutControlGroup1.TextVisible = false;
            this.layoutControlItem1.Control = this.lueGroupBy;
            this.layoutControlItem1.CustomizationFormText = "分配条件";
            this.layoutControlItem1.Location = new Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(0x110, 0x20);
            this.layoutControlItem1.Text = "分配条件";
            this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem1.TextSize = new Size(0x30, 14);
            this.layoutControlItem3.Control = this.dgList;
            this.layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem3.Location = new Point(0, 0x20);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new Size(0x337, 0x186);
            this.layoutControlItem3.Text = "layoutControlItem3";
            this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem3.TextSize = new Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            this.layoutControlItem2.Control = this.btnAssign;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new Point(676, 0x1a6);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new Size(0x4a, 0x22);
            this.layoutControlItem2.Text = "layoutControlItem2";
            this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem2.TextSize = new Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new Point(0x110, 0);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new Size(0x227, 0x20);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new Size(0, 0);
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new Point(0, 0x1a6);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new Size(676, 0x22);
            this.emptySpaceItem2.Text = "emptySpaceItem2";
            this.emptySpaceItem2.TextSize = new Size(0, 0);
            this.layoutControlItem4.Control = this.btnCancel;
            this.layoutControlItem4.CustomizationFormText = "layoutControlItem4";
            this.layoutControlItem4.Location = new Point(750, 0x1a6);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new Size(0x49, 0x22);
            this.layoutControlItem4.Text = "layoutControlItem4";
            this.layoutControlItem4.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItem4.TextSize = new Size(0, 0);
            this.layoutControlItem4.TextToControlDistance = 0;
            this.layoutControlItem4.TextVisible = false;
            base.AutoScaleDimensions = new SizeF(7f, 14f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x339, 0x1ca);
            base.Controls.Add(this.layoutControl1);
            base.Name = "BatchAssignPdaForm";
            this.Text = "批量分配";
            base.Load += new EventHandler(this.BatchAssignPdaForm_Load);
            this.lueGroupBy.Properties.EndInit();
            this.layoutControl1.EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.dgList.EndInit();
            this.gvList.EndInit();
            this.gridView3.EndInit();
            this.layoutControlGroup1.EndInit();
            this.layoutControlItem1.EndInit();
            this.layoutControlItem3.EndInit();
            this.layoutControlItem2.EndInit();
            this.emptySpaceItem1.EndInit();
            this.emptySpaceItem2.EndInit();
            this.layoutControlItem4.EndInit();
            base.ResumeLayout(false);
        }

        private void lueGroupBy_EditValueChanged(object sender, EventArgs e)
        {
            DataTable table = null;
            // The edit value is compared as text, so the short 0 set at Load and a string ID both
            // match the branches below.
            string groupBy = ConvertService.ConvertToString(this.lueGroupBy.EditValue);
            if (groupBy != null)
            {
                // If the conversion gives null or any text other than "0" to "4", table stays null
                // and the grid is cleared.
                if (groupBy != "0")
                {
                    if (groupBy == "1")
                    {
                        // Each branch groups on BillID plus the condition's key columns and always
                        // keeps MachineID and MachineName, so the code below can rely on a
                        // MachineID column.
                        table = GenericCommon.GroupByTable(this._DataSource, new string[] { "BillID", "Goods_No" }, null, new string[] { "BillID", "Goods_No", "Goods_Name", "MachineID", "MachineName" });
                    }
                    else if (groupBy == "2")
                    {
                        table = GenericCommon.GroupByTable(this._DataSource, new string[] { "BillID", "Goods_No", "ColorID" }, null, new string[] { "BillID", "Goods_No", "Goods_Name", "ColorID", "Color", "MachineID", "MachineName" });
                    }
                    else if (groupBy == "3")
                    {
                        table = GenericCommon.GroupByTable(this._DataSource, new string[] { "BillID", "StorageAreasNo" }, null, new string[] { "BillID", "StorageAreasNo", "StorageAreasName", "MachineID", "MachineName" });
                    }
                    else if (groupBy == "4")
                    {
                        // Rows are grouped by ShelfNo, but ShelfID is also carried into the
                        // output.
                        table = GenericCommon.GroupByTable(this._DataSource, new string[] { "BillID", "ShelfNo" }, null, new string[] { "BillID", "ShelfID", "ShelfNo", "MachineID", "MachineName" });
                    }
                }
                else
                {
                    table = GenericCommon.GroupByTable(this._DataSource, new string[] { "BillID" }, null, new string[] { "BillID", "MachineID", "MachineName" });
                }
            }
            this.dgList.DataSource = table;
            // Columns are rebuilt from the new table, which drops the editor and the edit settings
            // of the previous grouping.
            this.gvList.PopulateColumns();
            if (table == null)
            {
                return;
            }
            string billCaption = "入库单号";
            if (this._IsDownAssign)
            {
                billCaption = "出库单号";
            }
            GenericCommon.GridViewSetCaption(this.gvList, "", new string[] { 
                "BillID", "Goods_No", "Goods_Name", "ColorID", "Color", "Long", "Size", "ShelfID", "ShelfNo", "Quantity", 
                "StorageAreasNo", "StorageAreasName", "MachineID", "MachineName"
             }, new string[] { 
                billCaption, "货号", "货品名称", "颜色编号", "颜色说明", "内长", "尺码", "货架内部编号", "货架编号", "数量", "库位编号", 
                "库位名称", "机器编号", "机器名称"
             });
            GenericCommon.GridViewBestFitColumns(this.gvList);
            // Only the machine column stays editable; every other column shows the grouped keys
            // read-only.
            foreach (GridColumn column in this.gvList.Columns)
            {
                if (column.FieldName == "MachineID")
                {
                    column.OptionsColumn.AllowEdit = true;
                }
                else
                {
                    column.OptionsColumn.AllowEdit = false;
                }
            }
            // A fresh machine lookup is built and the PDAMachine table reloaded on each rebuild,
            // because PopulateColumns discarded the previous one.
            RepositoryItemGridLookUpEdit edit = new RepositoryItemGridLookUpEdit();
            DataTable dataSource = Generic.GetTableData("PDAMachine");
            dataSource.Columns["MachineID"].Caption = LanguageManager.GetLanguage("", "", "机器编号");
            dataSource.Columns["Name"].Caption = LanguageManager.GetLanguage("", "", "机器名称");
            edit.DataSource = dataSource;
            edit.ValueMember = "MachineID";
            // Value and display are both MachineID, so the cell shows the ID, and the name is
            // copied into MachineName by the validation handler.
            edit.DisplayMember = "MachineID";
            edit.NullText = "";
            edit.TextEditStyle = TextEditStyles.Standard;
            this.gvList.Columns["MachineID"].ColumnEdit = edit;
            edit.View.OptionsView.ShowAutoFilterRow = true;
        }

        private void gvList_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (this.gvList.FocusedColumn.FieldName == "MachineID")
            {
                RepositoryItemGridLookUpEdit columnEdit = (RepositoryItemGridLookUpEdit) this.gvList.Columns["MachineID"].ColumnEdit;
                DataTable dataSource = (DataTable) columnEdit.DataSource;
                // Single quotes are doubled to escape the DataTable filter literal, so an ID typed
                // as A'1 becomes the filter MachineID = 'A''1'.
                DataRow row = GenericCommon.GetDataRowByDataTableSelect(dataSource, string.Format("MachineID = '{0}'", ConvertService.ConvertToString(e.Value).Replace("'", "''")));
                if (row == null)
                {
                    // Marking the value invalid makes the grid reject the typed ID, and the stale
                    // MachineName is cleared.
                    e.Valid = false;
                    e.ErrorText = LanguageManager.GetLanguage("", "", "该机器编号不存在");
                    BusinessCommon.ShowMessage(e.ErrorText, "");
                    this.gvList.SetFocusedRowCellValue("MachineName", "");
                    return;
                }
                // Copies the machine's Name into the row, so MachineName always follows the last
                // accepted ID.
                this.gvList.SetFocusedRowCellValue("MachineName", row["Name"]);
            }
        }

        public bool IsDownAssign
        {
            set
            {
                this._IsDownAssign = value;
            }
        }

        public DataTable ReturnTable
        {
            get
            {
                // Returns the table bound to the grid, null if the current condition produced no
                // grouping.
                return (DataTable) this.dgList.DataSource;
            }
        }

        public short Type
        {
            get
            {
                // This converts EditValue, so a string ID works too, and a cleared selection gives 0.
                return Convert.ToInt16(this.lueGroupBy.EditValue);
            }
        }
    }
}
