// Stand-in for the IntraWeb .NET runtime (Torrerix.Intraweb.Units, not served by any registry): the page-mode start
// and the dispatcher module's reference service, through which a requested form name is turned into a form.
using System.ComponentModel.Design;

namespace Torrerix.Intraweb.Units
{
    public class NETPageModeInit
    {
        private static bool running;

        public static bool Running
        {
            get { return running; }
        }

        public static void IWRun()
        {
            running = true;
        }
    }

    public class NETPageModeWebDispatcherModule
    {
        public static IReferenceService GReferenceService;
    }
}
