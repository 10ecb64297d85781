/*
 * Merges one line-based list into another by appending to the sync file the lines of the source
 * file that it lacks. Both files are read with the same filter: each line is trimmed, and blank
 * lines and lines starting with a semicolon are ignored. Every step is written to the installer
 * session log.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TelnoRio
{
    class SyncList
    {
        /// <summary>
        /// Both files must exist, because StreamReader throws when opening a missing file. The sync
        /// file is opened for writing only after both reads finish.
        /// </summary>
        public static void UpdateSyncList(string sourceFile, string syncFile, Microsoft.Deployment.WindowsInstaller.Session session)
        {
            session.Log("Updating Sync List {0} with {1}", syncFile, sourceFile);

            List<string> records = new List<string>();

            // load all of the data in the syncFile
            string line;

            session.Log("Reading existing sync list");
            using (StreamReader reader = new StreamReader(syncFile))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();

                    if (!string.IsNullOrEmpty(line) && !line.StartsWith(";"))
                    {
                        session.Log("line == {0}", line);
                        records.Add(line);
                    }
                }
            }

            session.Log("Found {0} items in existing list", records.Count);

            // now run through the data in the source file and add any missing record
            List<string> finds = new List<string>();

            session.Log("Reading new sync list");
            using (StreamReader reader = new StreamReader(sourceFile))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();

                    // Matching is exact and case-sensitive, and it checks only the sync file's
                    // lines, so a line repeated in the source is appended once per repeat.
                    // Example: sync lines a and ;b with source lines a, b and c append b and c.
                    if (!string.IsNullOrEmpty(line) && !line.StartsWith(";") && !records.Contains(line))
                    {
                        session.Log("line == {0}", line);
                        finds.Add(line);
                    }
                }
            }

            session.Log("Number of new items found: {0}", finds.Count);

            // Nothing new was found, so the sync file is left untouched.
            if (finds.Count == 0)
                return;

            session.Log("Adding new items to the sync file");
            // The second argument opens the file for append, which keeps its existing lines and
            // comments; new lines are written in trimmed form.
            using (StreamWriter writer = new StreamWriter(syncFile, true))
            {
                foreach (string find in finds)
                {
                    writer.WriteLine(find);
                }
            }

            session.Log("Items added");
        }
    }

}
