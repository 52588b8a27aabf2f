/*
 * Builds the dialog on four lines, three of bill B1 and one of B2, and shows it without a modal
 * loop. Each test works its controls found by name: the criteria list lueGroupBy, the grid dgList
 * and the buttons. It then checks the grid's rows, columns and captions, the form's Type,
 * DialogResult and ReturnTable, and the texts of the message boxes that appeared.
 */
namespace Torvoza.Wms.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    // Drives the dialog as a user would, against the database of db/start.sh with example/scanners.sql.
    public class BatchAssignPdaFormTests : IDisposable
    {
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread and keeps ticking inside a message box's
        /// own modal loop, which is how it reaches the open box.
        /// </summary>
        private readonly Timer messageCloser = new Timer();

        // Answers each message box that the dialog shows and keeps its text.
        public BatchAssignPdaFormTests()
        {
            this.messageCloser.Interval = 50;
            this.messageCloser.Tick += delegate
            {
                // Boxes are found by the type name MessageBoxForm, and their text is read from the
                // non-public field msgbox_text. ToList copies the matches first because closing a
                // box changes OpenForms.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(open => open.GetType().Name == "MessageBoxForm").ToList())
                {
                    this.messages.Add((string) box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            this.messageCloser.Start();
        }

        public void Dispose()
        {
            this.messageCloser.Dispose();
        }

        [Fact]
        public void OpensWithOneRowPerBillAndOnlyMachineIdEditable()
        {
            using (BatchAssignPdaForm form = Open(false))
            {
                ComboBox criteria = Criteria(form);
                Assert.Equal(new[] { "单号", "单号+货号", "单号+货号+颜色", "单号+库位", "单号+货架" }, criteria.Items.Cast<string>());
                Assert.Equal(0, criteria.SelectedIndex);
                DataGridView grid = Grid(form);
                // The default criterion groups by bill only, so the four lines give two rows.
                Assert.Equal(new[] { "B1", "B2" }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["BillID"].Value));
                Assert.Equal("入库单号", grid.Columns["BillID"].HeaderText);
                Assert.Equal(new[] { "MachineID" }, grid.Columns.Cast<DataGridViewColumn>().Where(column => !column.ReadOnly).Select(column => column.Name));
            }
            using (BatchAssignPdaForm form = Open(true))
            {
                Assert.Equal("出库单号", Grid(form).Columns["BillID"].HeaderText);
            }
        }

        [Fact]
        public void PickingACriterionRegroupsAndDeleteEmptiesTheGrid()
        {
            using (BatchAssignPdaForm form = Open(false))
            {
                DataGridView grid = Grid(form);
                string[] captions = { "货号", "颜色说明", "库位名称", "货架编号" };
                // Expected rows per criterion: bill+goods gives B1/G1, B1/G2, B2/G1 = 3. Adding
                // colour splits B1/G1 into C1 and C2 = 4. Bill+storage area gives B1/A1, B1/A2,
                // B2/A1 = 3. Bill+shelf gives B1/S1, B1/S2, B2/S1 = 3.
                int[] groups = { 3, 4, 3, 3 };
                for (int criterion = 1; criterion <= 4; criterion++)
                {
                    Criteria(form).SelectedIndex = criterion;
                    Assert.Equal(groups[criterion - 1], grid.Rows.Count);
                    Assert.Contains(captions[criterion - 1], grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText));
                }
                // Type follows the chosen criterion's index; clearing the criterion resets it to 0
                // and drops every row and column.
                Assert.Equal((short) 4, form.Type);
                Click(form, "btnDelete");
                Assert.Equal(0, grid.Rows.Count);
                Assert.Equal(0, grid.Columns.Count);
                Assert.Equal((short) 0, form.Type);
            }
        }

        [Fact]
        public void AKnownScannerFillsItsNameAndAnUnknownOneIsRefused()
        {
            using (BatchAssignPdaForm form = Open(false))
            {
                DataGridView grid = Grid(form);
                // The editor's suggestions come from the scanner table, which must hold P02
                // besides P01.
                Assert.Contains("P02", Enter(grid, 0, "P01").AutoCompleteCustomSource.Cast<string>());
                // Moving to another row ends the edit, which runs the grid's validation and looks
                // the typed ID up.
                grid.CurrentCell = grid[0, 1];
                Assert.Equal("一号扫描枪", grid[grid.Columns["MachineName"].Index, 0].Value);
                Enter(grid, 0, "X9");
                grid.CurrentCell = grid[0, 1];
                Assert.Equal(new[] { "该机器编号不存在" }, this.messages);
                // An unknown ID shows one message, keeps the editor open with the error on the
                // cell and empties MachineName.
                Assert.True(grid.IsCurrentCellInEditMode);
                Assert.Equal("该机器编号不存在", grid.CurrentCell.ErrorText);
                Assert.Equal(string.Empty, grid[grid.Columns["MachineName"].Index, 0].Value);
            }
        }

        [Fact]
        public void AssignAsksForAMissingScannerThenReturnsTheGroups()
        {
            using (BatchAssignPdaForm form = Open(false))
            {
                DataGridView grid = Grid(form);
                Enter(grid, 1, "P02");
                Click(form, "btnAssign");
                // Only B2 got a scanner, so Assign shows one message, leaves the dialog open and
                // focuses B1's MachineID cell.
                Assert.Equal(new[] { "请输入机器编号" }, this.messages);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal(0, grid.CurrentCell.RowIndex);
                Assert.Equal("MachineID", grid.CurrentCell.OwningColumn.Name);
                Enter(grid, 0, "P01");
                Click(form, "btnAssign");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // ReturnTable lists the groups in grid order with each scanner's looked-up name;
                // Type stays 0 for the default criterion.
                Assert.Equal(new[] { "P01", "P02" }, form.ReturnTable.Rows.Cast<DataRow>().Select(row => row["MachineID"]));
                Assert.Equal(new[] { "一号扫描枪", "二号扫描枪" }, form.ReturnTable.Rows.Cast<DataRow>().Select(row => row["MachineName"]));
                Assert.Equal((short) 0, form.Type);
            }
        }

        [Fact]
        public void CancelClosesTheDialog()
        {
            using (BatchAssignPdaForm form = Create(false))
            {
                // Shown fires once the modal loop runs, so the click ends that loop and ShowDialog
                // returns.
                form.Shown += delegate { Click(form, "btnCancel"); };
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
            }
        }

        [Fact]
        public void AssignFocusesTheGroupWithoutAScannerInASortedGrid()
        {
            using (BatchAssignPdaForm form = Open(false))
            {
                DataGridView grid = Grid(form);
                // Sorting descending puts B2 at grid row 0, so row 0 gets P02. The focus must then
                // land on B1, now at grid row 1, checked by its bill rather than by its data
                // index.
                grid.Sort(grid.Columns["BillID"], ListSortDirection.Descending);
                Enter(grid, 0, "P02");
                Click(form, "btnAssign");
                Assert.Equal("B1", grid.CurrentRow.Cells["BillID"].Value);
            }
        }

        private static void Click(Form form, string name)
        {
            Button button = (Button) form.Controls.Find(name, true)[0];
            // Focusing the button first takes focus off the grid, so an open edit is validated and
            // committed before the click runs.
            button.Focus();
            button.PerformClick();
        }

        // Types text into a group's MachineID cell, leaving its editor open.
        private static TextBox Enter(DataGridView grid, int row, string text)
        {
            grid.Focus();
            grid.CurrentCell = grid[grid.Columns["MachineID"].Index, row];
            // BeginEdit opens the TextBox editor; a Text that differs from the cell is what makes
            // the grid validate the cell when the edit ends.
            grid.BeginEdit(true);
            TextBox editor = (TextBox) grid.EditingControl;
            editor.Text = text;
            return editor;
        }

        private static BatchAssignPdaForm Open(bool down)
        {
            BatchAssignPdaForm form = Create(down);
            form.Show();
            // DoEvents lets the form handle its pending load and layout messages before the test
            // reads it.
            Application.DoEvents();
            return form;
        }

        private static BatchAssignPdaForm Create(bool down)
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
            return form;
        }

        private static ComboBox Criteria(Form form)
        {
            // lueGroupBy is a LookUpEdit whose single inner ComboBox holds the criteria texts.
            return form.Controls.Find("lueGroupBy", true)[0].Controls.OfType<ComboBox>().Single();
        }

        private static DataGridView Grid(Form form)
        {
            return (DataGridView) form.Controls.Find("dgList", true)[0];
        }
    }
}
