/*
 * Static helpers over DataTable rows and grid views: taking the first row a filter selects,
 * collapsing rows into one per group, setting column captions through LanguageManager and fitting
 * column widths to their contents.
 */
namespace Torvoza.Common
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using Torvoza.Core;

    public static class GenericCommon
    {
        public static DataRow GetDataRowByDataTableSelect(DataTable table, string filter)
        {
            DataRow[] rows = table.Select(filter);
            // Gives null instead of throwing when no row matches.
            return rows.Length == 0 ? null : rows[0];
        }

        // One row per distinct combination of the groupFields values among the rows that filter selects,
        // in the order first seen, holding the resultFields of its first row.
        public static DataTable GroupByTable(DataTable source, string[] groupFields, string filter, string[] resultFields)
        {
            DataTable table = new DataTable();
            foreach (string field in resultFields)
            {
                // Each result column keeps its source type; a resultField the source lacks makes
                // Columns[field] null, which throws here.
                table.Columns.Add(field, source.Columns[field].DataType);
            }
            HashSet<string> keys = new HashSet<string>();
            foreach (DataRow row in source.Select(filter))
            {
                string key = string.Join("\u0001", Array.ConvertAll<string, string>(groupFields, delegate(string field) { return ConvertService.ConvertToString(row[field]); }));
                if (keys.Add(key))
                {
                    table.Rows.Add(Array.ConvertAll<string, object>(resultFields, delegate(string field) { return row[field]; }));
                }
            }
            return table;
        }

        public static void GridViewSetCaption(GridView view, string formName, string[] fields, string[] captions)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                GridColumn column = view.Columns[fields[i]];
                // Fields the view lacks are skipped, but captions still needs an entry at the
                // index of every field that exists.
                if (column != null)
                {
                    column.Caption = LanguageManager.GetLanguage(formName, fields[i], captions[i]);
                }
            }
        }

        public static void GridViewBestFitColumns(GridView view)
        {
            view.BestFitColumns();
        }
    }
}
