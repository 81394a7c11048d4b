/*
 * Wraps process launching and shell verbs. Execute starts a command, while ShellExecute and the
 * Open, Edit and Print helpers run a named verb on a file through the shell. The Can methods check
 * the registry for that verb so a caller can decide whether to offer it.
 */
namespace Torrerix.IntraWeb.Studio {
    using Microsoft.Win32;
    using System.Diagnostics;
    using System.IO;

    public class Shell {
        public static void Execute(string ACommand) {
            Process.Start(ACommand);
        }

        public static void Execute(string ACommand, string AParams) {
            Process P = new Process();
            P.StartInfo.FileName = ACommand;
            P.StartInfo.Arguments = AParams;
            // With shell execution off, ACommand must name an executable rather than a document;
            // the process is started without waiting for it.
            P.StartInfo.UseShellExecute = false;
            P.StartInfo.RedirectStandardOutput = false;
            P.Start();
        }

        public static void ShellExecute(string AVerb, string AFilename)	{
            Process lP = new Process();
            lP.StartInfo.FileName = AFilename;
            lP.StartInfo.Arguments = "";
            lP.StartInfo.UseShellExecute = true;
            lP.StartInfo.Verb = AVerb;
            lP.StartInfo.RedirectStandardOutput = false;
            lP.Start();
        }

        public static bool CanDoAction(string AFile, string AAction) {
            // Example: "a.txt" gives ".txt". That key's default value names a file type, and the
            // verb counts as available when "<type>\Shell\Edit" exists under HKEY_CLASSES_ROOT.
            // Returns false when either the extension key or its default value is missing.
            RegistryKey lKey = Registry.ClassesRoot.OpenSubKey(Path.GetExtension(AFile));
            if (lKey != null)	{
                string o = (string)lKey.GetValue("");
                if (o != null)	{
                    lKey = Registry.ClassesRoot.OpenSubKey(o + @"\Shell\" + AAction);
                    return (lKey != null);
                }
            }
            return false;
        }

        public static void DoAction(string AFile, string AAction) {
            ShellExecute(AAction, AFile);
        }

        public static void Open(string AFile) {
            DoAction(AFile, "Open");
        }

        public static void Edit(string AFile) {
            DoAction(AFile, "Edit");
        }

        public static void Print(string AFile) {
            DoAction(AFile, "Print");
        }

        public static bool CanEdit(string AFile) {
            return CanDoAction(AFile, "Edit");
        }

        public static bool CanOpen(string AFile) {
            return CanDoAction(AFile, "Open");
        }

        public static bool CanPrint(string AFile) {
            return CanDoAction(AFile, "Print");
        }
    }
}
