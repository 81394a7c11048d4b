// Stand-in for the IntraWeb .NET runtime (Torrerix.Intraweb.Units, not served by any registry): the application-wide
// licence key that 004's dispatcher and 002's generated forms hand to the runtime. It only keeps the key; it checks
// nothing and grants nothing.
namespace Torrerix.Intraweb.Units
{
    public class Global
    {
        private static string licenseKey;

        public static string LicenseKey
        {
            get { return licenseKey; }
        }

        public static void SetLicenseKey(string key)
        {
            licenseKey = key;
        }
    }
}
