/*
 * Orders Quittung items by server type, then PackageReceiverID, then Verfahren, with both text
 * keys compared ordinally and case-insensitively, so sorting places matching items next to each
 * other.
 */
namespace SOLRATIA.dakota.extraCore
{
    public class QuittungsComparer : IComparer<QuittungItem>
    {
        #region Public Methods

        public int Compare(QuittungItem x, QuittungItem y)
        {
            // The same reference, or two nulls, counts as equal. A null item sorts before any
            // non-null one.
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            var result = x.ExtraServer.CompareTo(y.ExtraServer);
            if (result != 0) return result;
            result = StringComparer.OrdinalIgnoreCase.Compare(x.PackageReceiverID, y.PackageReceiverID);
            if (result != 0) return result;
            return StringComparer.OrdinalIgnoreCase.Compare(x.Verfahren, y.Verfahren);
        }

        #endregion Public Methods
    }
}
