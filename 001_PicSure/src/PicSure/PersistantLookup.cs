using System.Collections.Generic;
using System.IO;

namespace PicSure
{
	/// <summary>
	/// File layout: the first line is the job number, then one "key value" line per SetEntry. On
	/// load, a later line for the same key overrides an earlier one.
	/// </summary>
	class PersistantLookup
	{
		private string filePath;	// lookup key and value lines are stored in a file
		private Dictionary<string, string> lookupTable = new Dictionary<string, string>();

		internal PersistantLookup(string fileName, string jobNumber)	// project dependent
		{
			filePath = Path.Combine(PicSureForm.Ref.AppDataFolderPath, fileName);
			if(File.Exists(filePath))
			{
				StreamReader lookupFile = File.OpenText(filePath);
				string line = lookupFile.ReadLine();
				// An empty file or a different first line means another job. The file is deleted
				// and started over, so counts from the earlier job are gone.
				if(line == null || line != jobNumber)
				{
					lookupFile.Close();
					lookupFile.Dispose();
					File.Delete(filePath);	// this is a new job number, clear the lookup file
				}
				else
				{
					line = lookupFile.ReadLine();
					while(line != null)
					{
						string[] data = line.Split(' ');
						// Each line must have a space after the key, otherwise data[1] throws.
						lookupTable[data[0]] = data[1];		// remember idNumber : numberOfCopies pairs
						line = lookupFile.ReadLine();
					}
					lookupFile.Close();
					lookupFile.Dispose();
				}
			}
			if(!File.Exists(filePath))
				File.WriteAllLines(filePath, new string[] {jobNumber});	// update lookup file, first line is jobNumber
																		// no first line jobNumber in memory yet!
		}

		internal void SetEntry(string key, string value)
		{
			lookupTable[key] = value;
			File.AppendAllText(filePath, string.Format("{0} {1}\r\n", key, value));	// The key/value pairs are listed on multiple lines.
		}

		internal string GetEntry(string key)
		{
			bool found = lookupTable.ContainsKey(key);
			// Only one leading zero is dropped, so "007" falls back to "07". An empty key throws
			// on key[0].
			if(!found && key[0] == '0')	// Try again without a leading zero :-(
			{
				key = key.Substring(1);
				found = lookupTable.ContainsKey(key);
			}
			return found ? lookupTable[key] : null;
		}
	}
}
