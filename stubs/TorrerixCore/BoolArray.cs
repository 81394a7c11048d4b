// Stand-in for Torrerix.Core (the maker's core library, not served by any registry): a fixed-size array of
// flags, the base of the column null/modified arrays of 006 ADOPlusGen.
using System.Collections;

namespace Torrerix.Core
{
    public class BoolArray
    {
        protected BitArray _BitArray;

        public BoolArray(int aSize)
        {
            _BitArray = new BitArray(aSize);
        }

        public void Reset(bool aValue)
        {
            _BitArray.SetAll(aValue);
        }

        public bool AreAll(bool aValue)
        {
            for (int i = 0; i < _BitArray.Count; i++)
                if (_BitArray[i] != aValue)
                    return false;
            return true;
        }
    }
}
