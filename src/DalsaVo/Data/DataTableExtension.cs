/*
 * Gives a DataTable a check that is false for a null table or a table with no rows.
 */
using System.Data;

namespace DalsaVo.Data
{
    public static class DataTableExtension
    {
        public static bool hasRows(this DataTable table)
        {
            if ( table != null && table.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
