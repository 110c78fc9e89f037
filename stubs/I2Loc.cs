// Stand-in for the localization plug-in (I2.Loc): reads the game's term table (Terms.csv beside
// the program: a term a line, then one column a language). Not the plug-in's code.
using System;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "English";

        /// <summary>
        /// The term's translation in the current language, or null when the table has none.
        /// </summary>
        public static string GetTermTranslation(string Term)
        {
            string[][] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Terms.csv")).Select(l => l.Split(';')).ToArray();
            int column = Array.IndexOf(rows[0], CurrentLanguage);
            string[] row = rows.FirstOrDefault(r => r[0] == Term);
            return column > 0 && row != null ? row[column] : null;
        }
    }
}
