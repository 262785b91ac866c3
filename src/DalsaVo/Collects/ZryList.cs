/*
 * A List that reports each Add and Remove to ChangeAction, passing true or false with the item.
 * The methods hide rather than override, so AddRange, Insert or calls made through List<T> do not
 * raise it.
 */
using System.Collections.Generic;
namespace DalsaVo.Collects
{
    public class ZryList<T> : List<T>
    {
        public System.Action<bool, T> ChangeAction { get; set; }

        new public void Add(T t)
        {
            base.Add(t);
            if (ChangeAction != null)
            {
                ChangeAction(true, t);
            }
        }

        new public void Remove(T t)
        {
            // The callback fires even when the item was not in the list, because base.Remove's
            // result is not checked.
            base.Remove(t);
            if (ChangeAction != null)
            {
                ChangeAction(false, t);
            }
        }
    }
}
