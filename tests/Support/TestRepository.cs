// A fresh Firebird repository for a test.
//
//   string cs = TestRepository.Create();          // new empty .fdb on localhost, schema from
//                                                 // Torrerix.IntraWeb.Studio/Database/Repository.sql
//   ADOPlus.DBConnection.ConnectionString = cs;   // if the code under test reads the static one
//   using (var db = new ADOPlus.DBConnection(cs)) { ... }
//   TestRepository.Drop(cs);                      // optional: removes the database file
//
// The SYSDBA password comes from env ISC_PASSWORD or /etc/firebird/3.0/SYSDBA.password; the server must be
// running on localhost:3050 (start-firebird.sh). Files go to /tmp/iws-test-db (writable by the firebird user).
// TestRepository.RunScript(cs, sql) runs more SQL split the same way (statements end with ';' at line end).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using FirebirdSql.Data.FirebirdClient;

namespace IWS.Tests.Support
{
    public static class TestRepository
    {
        public const string Folder = "/tmp/iws-test-db";
        public const string SchemaFile = "Torrerix.IntraWeb.Studio/Database/Repository.sql";

        public static string Create()
        {
            Directory.CreateDirectory(Folder);
            Process.Start("chmod", "777 " + Folder).WaitForExit();
            var csb = new FbConnectionStringBuilder
            {
                DataSource = "localhost",
                Port = 3050,
                Database = Path.Combine(Folder, "t" + Guid.NewGuid().ToString("N") + ".fdb"),
                UserID = "SYSDBA",
                Password = SysdbaPassword(),
                Charset = "UTF8",
                Dialect = 3,
                Pooling = false,
            };
            string cs = csb.ToString();
            FbConnection.CreateDatabase(cs, 8192, false, true);
            RunScript(cs, File.ReadAllText(FindRepoFile(SchemaFile)));
            return cs;
        }

        public static void Drop(string aConnectionString)
        {
            FbConnection.DropDatabase(aConnectionString);
        }

        public static void RunScript(string aConnectionString, string aSql)
        {
            using (var conn = new FbConnection(aConnectionString))
            {
                conn.Open();
                foreach (string stmt in Split(aSql))
                    using (var cmd = new FbCommand(stmt, conn))
                        cmd.ExecuteNonQuery();
            }
        }

        // Statements end with ';' at the end of a line; lines that are only '--' comments are skipped.
        public static List<string> Split(string aSql)
        {
            var result = new List<string>();
            var current = new System.Text.StringBuilder();
            foreach (string raw in aSql.Replace("\r", "").Split('\n'))
            {
                string line = raw.TrimEnd();
                if (line.TrimStart().StartsWith("--"))
                    continue;
                if (line.EndsWith(";"))
                {
                    current.AppendLine(line.Substring(0, line.Length - 1));
                    if (current.ToString().Trim() != "")
                        result.Add(current.ToString().Trim());
                    current.Clear();
                }
                else
                    current.AppendLine(line);
            }
            if (current.ToString().Trim() != "")
                result.Add(current.ToString().Trim());
            return result;
        }

        public static string SysdbaPassword()
        {
            string pw = Environment.GetEnvironmentVariable("ISC_PASSWORD");
            if (!string.IsNullOrEmpty(pw))
                return pw;
            foreach (string line in File.ReadAllLines("/etc/firebird/3.0/SYSDBA.password"))
                if (line.StartsWith("ISC_PASSWORD="))
                    return line.Substring("ISC_PASSWORD=".Length).Trim().Trim('"', '\'');
            throw new InvalidOperationException("No SYSDBA password: set ISC_PASSWORD");
        }

        // Finds a file by its path from the repository root, walking up from this source file, the test
        // assembly and the current folder (the build output may lie outside the tree, see IWS_OUT).
        public static string FindRepoFile(string aRelativePath, [CallerFilePath] string aSourceFile = "")
        {
            foreach (string start in new[] { Path.GetDirectoryName(aSourceFile), AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
                for (var dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, aRelativePath);
                    if (File.Exists(candidate))
                        return candidate;
                }
            throw new FileNotFoundException("Not found from the repository root: " + aRelativePath);
        }
    }
}
