/*
 * Splits server error messages into segments bounded by marker strings obtained from
 * StringDecoder.Decrypt. IsIWSException tests for a marker anywhere in the text, and each Get
 * method returns an empty string for a message that fails that test. Otherwise each method cuts
 * segments with IndexOf and Substring, resuming five characters past the start of each marker
 * found.
 */
using System;

namespace Torrerix.IntraWeb.Studio {
	public class IWSException {
        public static bool IsIWSException(string AMessage) {
            return AMessage.IndexOf(StringDecoder.Decrypt("", 1459329818)) > -1;
        }

        public static string GetClassName(string AMessage) {
            if (!IsIWSException(AMessage)) {
                return "";
            }
            // If the marker starts at index 10, reading resumes at index 15, and the text from
            // there up to the next marker is the value returned.
            AMessage = AMessage.Substring(AMessage.IndexOf(StringDecoder.Decrypt("", 722481294))+5);
            string result = AMessage.Substring(0, AMessage.IndexOf(StringDecoder.Decrypt("", 342559651)));
            AMessage = AMessage.Substring(result.Length+5);
            AMessage.Substring(AMessage.IndexOf(StringDecoder.Decrypt("", 1328569646))+5);
            AMessage = AMessage.Substring(0, AMessage.IndexOf(StringDecoder.Decrypt("", 1108195553)));

            return result;
        }

        public static string GetExceptionMessage(string AMessage) {
            if (!IsIWSException(AMessage)) {
                return "";
            }
            // The first segment and the five characters after it are skipped, and the text from
            // there up to the next marker is what is returned.
            AMessage = AMessage.Substring(AMessage.IndexOf(StringDecoder.Decrypt("", 552280831))+5);
            string lMsg = AMessage.Substring(0, AMessage.IndexOf(StringDecoder.Decrypt("", 642549445)));
            AMessage = AMessage.Substring(lMsg.Length+5);
            AMessage.Substring(AMessage.IndexOf(StringDecoder.Decrypt("", 1025000432))+5);

            // A missing closing marker makes IndexOf return -1, and Substring(0, -1) then throws
            // ArgumentOutOfRangeException.
            AMessage = AMessage.Substring(0, AMessage.IndexOf(StringDecoder.Decrypt("", 2138549944)));

            return AMessage;
        }

        public static string GetExceptionStack(string AMessage) {
            if (!IsIWSException(AMessage)) {
                return "";
            }

            AMessage = AMessage.Substring(AMessage.IndexOf(StringDecoder.Decrypt("", 1972894990))+5);
            string lClass = AMessage.Substring(0, AMessage.IndexOf(StringDecoder.Decrypt("", 1830246712)));
            AMessage = AMessage.Substring(lClass.Length+5);

            // Everything from five characters past this marker to the end of the string is
            // returned, with no closing marker needed.
            string lStack = AMessage.Substring(AMessage.IndexOf(StringDecoder.Decrypt("", 174524186))+5);
            AMessage = AMessage.Substring(0, AMessage.IndexOf(StringDecoder.Decrypt("", 352270836)));

            return lStack;
        }
	}
}
