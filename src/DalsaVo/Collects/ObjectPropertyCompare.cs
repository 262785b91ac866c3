/*
 * Compares two objects by the value of one property, named by a PropertyDescriptor and read by
 * reflection on each object's own runtime type. The sign is flipped for descending order. Null
 * values rank lowest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalsaVo.Collects
{
    public class ObjectPropertyCompare<T> : IComparer<T>
    {
        private PropertyDescriptor property;
        private ListSortDirection direction;

        public ObjectPropertyCompare(PropertyDescriptor property, ListSortDirection direction)
        {
            this.property = property;
            this.direction = direction;
        }

        public int Compare(T x, T y)
        {
            // Only property.Name is used, and the lookup runs on each object's own type, so x and
            // y only need a property with that name.
            Object xValue = x.GetType().GetProperty(property.Name).GetValue(x, null);
            Object yValue = y.GetType().GetProperty(property.Name).GetValue(y, null);

            int returnValue;
            if (xValue == null && yValue == null)
            {
                returnValue = 0;
            }
            else if (xValue == null)
            {
                // A null value ranks below any non-null one, so nulls come first in ascending
                // order and last in descending order.
                returnValue = -1;
            }
            else if (yValue == null)
            {
                returnValue = 1;
            }
            else if (xValue is IComparable)
            {
                returnValue = ((IComparable)xValue).CompareTo(yValue);
            }
            else if (xValue.Equals(yValue))
            {
                returnValue = 0;
            }
            else returnValue = xValue.ToString().CompareTo(yValue.ToString());

            if (direction == ListSortDirection.Ascending)
            {
                return returnValue;
            }
            else
            {
                // Negating swaps the result, so a value of 1 becomes -1 and the larger item sorts
                // first.
                return returnValue * (-1);
            }
        }
    }
}
