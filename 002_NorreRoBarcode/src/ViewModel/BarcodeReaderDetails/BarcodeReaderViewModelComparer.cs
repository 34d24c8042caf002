using System.Collections.Generic;

namespace NorreRo.Barcode.ViewModel.BarcodeReaderDetails
{
    /// <summary>
    /// This comparer delegates to BarcodeReaderViewModel.Equals and GetHashCode, for use in LINQ
    /// set operations and dictionaries.
    /// </summary>
    public class BarcodeReaderViewModelComparer : IEqualityComparer<BarcodeReaderViewModel>
    {
        public bool Equals(BarcodeReaderViewModel x, BarcodeReaderViewModel y)
        {
            //Check whether the compared objects reference the same data.
            if (x == null && y == null)
                return true;

            //Check whether any of the compared objects is null.
            if (x != null)
            {
                // When x is present, its typed Equals returns false for a null y.
                return x.Equals(y);
            }

            // Here x is null and y is not, so the call is made on y.
            return y.Equals(x);
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public int GetHashCode(BarcodeReaderViewModel obj)
        {
            // Hashing is delegated to the instance so it stays consistent with Equals.
            return obj.GetHashCode();
        }
    }
}
