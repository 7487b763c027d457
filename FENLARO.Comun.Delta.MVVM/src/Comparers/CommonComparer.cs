/*
 * Orders objects by casting x to IComparable and calling CompareTo(y), so x must be non-null and
 * implement IComparable.
 */
#region

using System;
using System.Collections;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Comparers
{
    public class CommonComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            return (x as IComparable).CompareTo(y); 
        }

        #endregion
    }
}
