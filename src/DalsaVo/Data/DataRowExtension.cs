/*
 * Helpers that read a DataRow column by name, treating nulls, DBNull and blank text as empty. Each
 * typed reader calls IsEmpty first and returns a default when the column is empty: an empty
 * string, null, DateTime.MinValue, 0 or false.
 */
using System;
using System.Data;

namespace DalsaVo.Data
{
    public static class DataRowExtension
    {
        /// <summary>
        /// Also true when the row is null or the column name is blank, so callers never index a
        /// null row.
        /// </summary>
        public static bool IsEmpty(this DataRow row, string columnName)
        {
            if (row != null && !string.IsNullOrWhiteSpace(columnName))
            {
                // DBNull.Value turns into an empty string through ToString, so database nulls
                // count as empty here, as does whitespace-only text.
                if (row[columnName] != null && !string.IsNullOrWhiteSpace(row[columnName].ToString()))
                    return false;
            }
            return true;
        }
        public static string stringValue(this DataRow row, string columnName)
        {
            if (!row.IsEmpty(columnName))
            {
                return row[columnName].ToString().Trim();
            }
            return string.Empty;
        }
        public static byte[] bytesVlaue(this DataRow row, string columnName)
        {
            if (!row.IsEmpty(columnName) && row[columnName] != null)
            {
                return (byte[])row[columnName];
            }
            return null;
        }
        /// <summary>
        /// Formats a DateTime column as year-month-day; a non-DateTime value in the column makes
        /// the cast throw.
        /// </summary>
        public static string dateValue(this DataRow row, string columnName)
        {
            if (!row.IsEmpty(columnName))
            {
                return ((DateTime)row[columnName]).ToString("yyyy-MM-dd");
            }
            return "";
        }
        public static DateTime dateTimeValue(this DataRow row, string columnName)
        {
            if (!row.IsEmpty(columnName))
            {
                return (DateTime)row[columnName];
            }
            return DateTime.MinValue;
        }
        public static int intValue(this DataRow row, string columnName)
        {
            if (!row.IsEmpty(columnName))
            {
                // Parses the text form, so a column holding " 42 " gives 42, while text like "4.5"
                // makes int.Parse throw.
                return int.Parse(row[columnName].ToString());
            }
            return 0;
        }
        public static bool boolValue(this DataRow row, string columnName)
        {
            if (!row.IsEmpty(columnName))
            {
                return ((bool)row[columnName]);
            }
            return false;
        }

    }


}
