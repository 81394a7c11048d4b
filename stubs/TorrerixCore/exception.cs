// Stand-in for Torrerix.Core (the maker's core library, not served by any registry): the exception class
// with its shared instance `e` and the guard methods the data layer calls.
using System;

namespace Torrerix.Core
{
    public class exception : Exception
    {
        public static exception e = new exception();

        public exception() : base() { }
        public exception(string aMsg) : base(aMsg) { }

        public void Throw(string aMsg)
        {
            throw new exception(aMsg);
        }

        public void If(bool aCondition, string aMsg)
        {
            if (aCondition)
                Throw(aMsg);
        }

        public void IfTrue(bool aCondition, string aMsg)
        {
            If(aCondition, aMsg);
        }

        public void IfNull(object aValue, string aMsg)
        {
            If(aValue == null, aMsg);
        }
    }
}
