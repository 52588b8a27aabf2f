// Stands in for DevExpress's WinForms editors, which no registry serves: built on System.Windows.Forms,
// it holds only what this project calls.
namespace DevExpress.XtraEditors
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    public class SimpleButton : Button
    {
        public bool AutoSizeInLayoutControl { get; set; }

        public object StyleController { get; set; }
    }

    public class LookUpEdit : Panel
    {
        private readonly ComboBox list = new ComboBox();
        private object editValue;
        private bool showing;

        public LookUpEdit()
        {
            this.Properties = new RepositoryItemLookUpEdit(this);
            this.list.DropDownStyle = ComboBoxStyle.DropDownList;
            this.list.Dock = DockStyle.Fill;
            this.list.SelectedIndexChanged += new EventHandler(this.List_SelectedIndexChanged);
            this.Controls.Add(this.list);
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemLookUpEdit Properties { get; private set; }

        public object StyleController { get; set; }

        public object EditValue
        {
            get
            {
                return this.editValue;
            }
            set
            {
                if (object.Equals(this.editValue, value))
                {
                    return;
                }
                this.editValue = value;
                this.ShowValue();
                if (this.EditValueChanged != null)
                {
                    this.EditValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Only PopulateColumns calls this, so the list stays empty until it runs; DevExpress reads
        /// the rows of DataSource as soon as it is set.
        /// </summary>
        internal void Fill()
        {
            this.list.Items.Clear();
            foreach (DataRow row in ((DataTable) this.Properties.DataSource).Rows)
            {
                this.list.Items.Add(Convert.ToString(row[this.Properties.DisplayMember]));
            }
            this.ShowValue();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (EditorButton button in this.Properties.Buttons)
            {
                if (button.Kind == ButtonPredefines.Delete)
                {
                    Button delete = new Button();
                    delete.Name = "btnDelete";
                    delete.Text = "X";
                    delete.Width = this.Height;
                    delete.Dock = DockStyle.Right;
                    delete.Click += delegate { this.EditValue = null; };
                    this.Controls.Add(delete);
                }
            }
        }

        private void ShowValue()
        {
            DataTable table = this.Properties.DataSource as DataTable;
            int index = -1;
            for (int i = 0; table != null && i < this.list.Items.Count; i++)
            {
                if (object.Equals(table.Rows[i][this.Properties.ValueMember], this.editValue))
                {
                    index = i;
                }
            }
            this.showing = true;
            this.list.SelectedIndex = index;
            this.showing = false;
        }

        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.showing && this.list.SelectedIndex >= 0)
            {
                this.EditValue = ((DataTable) this.Properties.DataSource).Rows[this.list.SelectedIndex][this.Properties.ValueMember];
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Delete
    }

    public enum TextEditStyles
    {
        Standard,
        HideTextEditor
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            this.Kind = kind;
        }

        public ButtonPredefines Kind { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid.Views.Grid;

    public class RepositoryItemLookUpEditBase
    {
        public object DataSource { get; set; }

        public string ValueMember { get; set; }

        public string DisplayMember { get; set; }

        /// <summary>
        /// No code here reads NullText, so an empty value shows a blank box, where DevExpress shows
        /// that text.
        /// </summary>
        public string NullText { get; set; }

        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        private readonly LookUpEdit owner;

        internal RepositoryItemLookUpEdit(LookUpEdit owner)
        {
            this.owner = owner;
            this.Buttons = new List<EditorButton>();
        }

        public List<EditorButton> Buttons { get; private set; }

        public bool ShowHeader { get; set; }

        public void PopulateColumns()
        {
            this.owner.Fill();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        public RepositoryItemGridLookUpEdit()
        {
            this.View = new GridView();
        }

        /// <summary>
        /// This View is never shown; DevExpress lists the DataSource rows in it in a drop-down,
        /// while here typing only brings text suggestions.
        /// </summary>
        public GridView View { get; private set; }

        // A typed text cell that offers the ValueMember values of DataSource as the user types.
        internal void Offer(TextBox box)
        {
            AutoCompleteStringCollection values = new AutoCompleteStringCollection();
            foreach (DataRow row in ((DataTable) this.DataSource).Rows)
            {
                values.Add(row[this.ValueMember].ToString());
            }
            box.AutoCompleteCustomSource = values;
            box.AutoCompleteSource = AutoCompleteSource.CustomSource;
            box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
    }
}
