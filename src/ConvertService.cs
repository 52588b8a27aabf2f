/*
 * Turns a cell value into text, giving an empty string for null or DBNull instead of throwing.
 */
namespace Torvoza.Common
{
    using System;

    public static class ConvertService
    {
        public static string ConvertToString(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            return value.ToString();
        }
    }
}
