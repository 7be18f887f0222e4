/*
 * Keeps a string-to-string table tied to one job number and mirrored in a text file in the
 * application data folder. The file's first line holds the job number, and each later line holds a
 * key and a value separated by a space. The constructor loads the file only when its first line
 * matches jobNumber; otherwise it deletes the file and starts a new one holding just the job
 * number. SetEntry updates memory and appends a line. A key written twice therefore appears twice
 * in the file, and the later line wins when the file is reloaded.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CapSure
{
    class PersistantLookup
    {
        string                          filePath;
        Dictionary<string, string>      lookupTable = new Dictionary<string, string>();

        internal PersistantLookup(string fileName, string jobNumber) 
        {
            filePath = Path.Combine(CapSureForm.Ref.AppDataFolderPath, fileName);

            // load existing persistant lookup table
            if (File.Exists(filePath)) 
            {
                StreamReader    fileStream = File.OpenText(filePath);
                string          line;

                line = fileStream.ReadLine();
                // An empty file or a different job number discards every saved entry.
                if (line == null || line != jobNumber) // delete file if we've come to a new job
                {
                    fileStream.Close();
                    fileStream.Dispose();
                    File.Delete(filePath);
                }
                else {
                    line = fileStream.ReadLine();
                    while (line != null)
                    {
                        string[]    splitLine = line.Split(new char[] { ' ' });

                        // Only the first two space-separated fields of each line are kept.
                        lookupTable[splitLine[0]] = splitLine[1];
                        line = fileStream.ReadLine();
                    }

                    fileStream.Close();
                    fileStream.Dispose();
                }
            }

            // create empty persistant lookup table
            if (!File.Exists(filePath)) 
            {
                File.WriteAllLines(filePath, new string[] {jobNumber});
            }
        }

        internal IEnumerable<string> Keys
        {
            get { return lookupTable.Keys; }
        }

        internal void SetEntry(string key, string value) 
        {
            lookupTable[key] = value;
            File.AppendAllText(filePath, 
                String.Format("{0} {1}\r\n", key, value));          
        }

        internal string GetEntry(string key)
        {
            bool    found = lookupTable.ContainsKey(key);

            // HACK - retry without a leading zero the key may have lost
            if (found == false && key[0] == '0') 
            {
                // Only one leading zero is stripped; for example, if "0123" is missing, "123" is
                // looked up instead.
                key = key.Substring(1);
                found = lookupTable.ContainsKey(key);
            }
            return found ? lookupTable[key] : null;
        }
    }
}
