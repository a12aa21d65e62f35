// Stand-in for the I2 Localization plug-in: terms come from Resources/I2Languages.csv (a Term
// column, then one column a language), in the column of the system language, else the first.
using System;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static string[][] rows;

		public static string GetTermTranslation(string term)
		{
			if (rows == null)
				rows = Array.ConvertAll(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv")), line => line.Split(','));
			int column = Math.Max(1, Array.IndexOf(rows[0], Application.systemLanguage.ToString()));
			foreach (string[] row in rows) if (row[0] == term) return row[column];
			return term;
		}

		// Fonts are not shipped here: a blank placeholder of that name.
		public static UnityEngine.Object FindAsset(string name) { return new Font(name); }
	}
}
