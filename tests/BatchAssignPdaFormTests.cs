namespace Torvoza.Wms.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    // Drives the dialog as a user would, against the database of db/start.sh with example/scanners.sql.
    public class BatchAssignPdaFormTests
    {
        private readonly List<string> messages = new List<string>();

        [Fact]
        public void OpensWithOneRowPerBillAndOnlyMachineIdEditable()
        {
            using (BatchAssignPdaForm form = Open(false))
            {
                ComboBox criteria = Criteria(form);
                Assert.Equal(new[] { "单号", "单号+货号", "单号+货号+颜色", "单号+库位", "单号+货架" }, criteria.Items.Cast<string>());
                Assert.Equal(0, criteria.SelectedIndex);
                DataGridView grid = Grid(form);
                Assert.Equal(new[] { "B1", "B2" }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["BillID"].Value));
                Assert.Equal("入库单号", grid.Columns["BillID"].HeaderText);
                Assert.Equal(new[] { "MachineID" }, grid.Columns.Cast<DataGridViewColumn>().Where(column => !column.ReadOnly).Select(column => column.Name));
            }
            using (BatchAssignPdaForm form = Open(true))
            {
                Assert.Equal("出库单号", Grid(form).Columns["BillID"].HeaderText);
            }
        }

        private static BatchAssignPdaForm Open(bool down)
        {
            DataTable lines = new DataTable();
            foreach (string field in "BillID Goods_No Goods_Name ColorID Color StorageAreasNo StorageAreasName ShelfID ShelfNo MachineID MachineName".Split(' '))
            {
                lines.Columns.Add(field);
            }
            lines.Rows.Add("B1", "G1", "衬衫", "C1", "红", "A1", "一区", "S1", "H1", "", "");
            lines.Rows.Add("B1", "G1", "衬衫", "C2", "蓝", "A1", "一区", "S2", "H2", "", "");
            lines.Rows.Add("B1", "G2", "鞋", "C1", "红", "A2", "二区", "S2", "H2", "", "");
            lines.Rows.Add("B2", "G1", "衬衫", "C1", "红", "A1", "一区", "S1", "H1", "", "");
            BatchAssignPdaForm form = new BatchAssignPdaForm(lines);
            form.IsDownAssign = down;
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static ComboBox Criteria(Form form)
        {
            return form.Controls.Find("lueGroupBy", true)[0].Controls.OfType<ComboBox>().Single();
        }

        private static DataGridView Grid(Form form)
        {
            return (DataGridView) form.Controls.Find("dgList", true)[0];
        }
    }
}
