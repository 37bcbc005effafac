/*
 * Keeps a static key-to-text table filled from the "stringvalue" CSV. initStringValue must run
 * before getStringValue, which reads the table it builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace AlvaTix
{
	public class StringValue {
		public static Dictionary<string,StringValue> table ;
		private string iId;
		private string key;
		private string chn;
		private string egn;

		public static string getStringValue(string key)
		{
			if(table.ContainsKey(key))
			{
				// Returns the third CSV column; a key that is not in the table gives null.
				return table[key].chn;
			}
			return null;
		}

		public static void initStringValue()
		{

			table = new Dictionary<string, StringValue>();
			string[] strs = GameUtils.LoadCsv("stringvalue").Split('\n');
			
			// Starts at 1 to skip the header row, and stops one short so the last piece after the
			// final newline is skipped. Fields are split on plain commas, and a repeated key makes
			// Add throw.
			for(int i=1;i<strs.Length -1;i++)
			{
				string[] strPerLine= strs[i].Split(',');
				
				string tmp_id =strPerLine[0];
				string tmp_key = strPerLine[1];
				string tmp_chn =strPerLine[2];

				StringValue stringValue = new StringValue();
				stringValue.iId = tmp_id;
				stringValue.key = tmp_key;
				stringValue.chn = tmp_chn;

				table.Add(tmp_key,stringValue);
				
			
			}

		}
		
		
		
		
	}
}
