/*
 * Reads the CSV file named by the first argument into a DataTable whose string columns come from
 * its header line. It then opens BatchAssignPdaForm on that table as a modal dialog, setting
 * IsDownAssign when --down is among the arguments. On OK it prints ReturnTable as CSV, followed by
 * Type.
 */
namespace Torvoza.Wms.Example
{
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    // The plainest host of the dialog: Example.exe LINES.csv [--down]
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string[] lines = File.ReadAllLines(args[0]);
            DataTable table = new DataTable();
            foreach (string field in lines[0].Split(','))
            {
                table.Columns.Add(field);
            }
            foreach (string line in lines.Skip(1))
            {
                // Each later line becomes one row with its fields in column order; a line with
                // more fields than the header throws.
                table.Rows.Add(line.Split(','));
            }
            using (BatchAssignPdaForm form = new BatchAssignPdaForm(table))
            {
                form.IsDownAssign = args.Contains("--down");
                if (form.ShowDialog() != DialogResult.OK)
                {
                    Console.WriteLine("Nothing was assigned.");
                    return;
                }
                Console.WriteLine(string.Join(",", form.ReturnTable.Columns.Cast<DataColumn>()));
                foreach (DataRow row in form.ReturnTable.Rows)
                {
                    Console.WriteLine(string.Join(",", row.ItemArray));
                }
                Console.WriteLine("Type: " + form.Type);
            }
        }
    }
}
