using UnityEngine;
using System.Collections.Generic;

namespace BulkyPix.Unity
{
	public class UTextLanguage
	{
		public string code2;	//! two-letter code: "fr", "en"...
		public UTextLanguage(string a_code2) { code2 = a_code2; }
	}

	//! The game's text table by language: Resources/text/Texts.txt, tab-separated, a first line
	//! "key<TAB>fr<TAB>en..." then one line per key; "\n" in a text is a line break.
	//! A key the table lacks (or has no text for in the current language) comes back as "@key@".
	public static class UTextManager
	{
		const string TABLE_PATH = "text/Texts";

		static UTextLanguage m_language;
		static Dictionary<string, string> m_texts;

		public static UTextLanguage CurrentLanguage
		{
			get
			{
				//! the language MELocale chose, until SetLanguage
				if(m_language == null)
					SetLanguage(MELocale.LangNames[(int)MELocale.Language]);
				return m_language;
			}
		}

		public static void SetLanguage(string a_code2)
		{
			m_language = new UTextLanguage(a_code2);
			m_texts = new Dictionary<string, string>();

			TextAsset table = Resources.Load(TABLE_PATH, typeof(TextAsset)) as TextAsset;
			if(table == null)
				return;

			string[] lines = table.text.Replace("\r", "").Split('\n');
			string[] header = lines[0].Split('\t');
			//! a language the table has no column for reads the fr column, as MELocale falls back to FR
			int column = System.Array.IndexOf(header, a_code2);
			if(column <= 0)
				column = System.Array.IndexOf(header, "fr");
			if(column <= 0)
				return;

			for(int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].Split('\t');
				if(cells.Length > column && cells[column] != string.Empty)
					m_texts[cells[0]] = cells[column].Replace("\\n", "\n");
			}
		}

		public static string GetText(string a_key)
		{
			string text;
			// reading CurrentLanguage loads the table on first use
			if(CurrentLanguage != null && m_texts.TryGetValue(a_key, out text))
				return text;
			return "@" + a_key + "@";
		}
	}
}
