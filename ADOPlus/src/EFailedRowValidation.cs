/*
 * Exception raised when a row fails validation, with a shared default instance and an optional
 * message.
 */
using Torrerix.Core;

namespace ADOPlus
{
    public class EFailedRowValidation : exception
    {
        public static EFailedRowValidation DefaultInstance = new EFailedRowValidation();

        public EFailedRowValidation() : base() { }
        public EFailedRowValidation(string aMsg) : base(aMsg) { }
    }
}
