using System.Collections.Generic;
using System.Globalization;

namespace Garranix.Tools
{
    /// <summary>
    /// Extension methods for translating a standard English sentence
    /// </summary>
    public static class TranslateLib
    {
        #region Public Methods
        /// <summary>
        /// Loads a translation dictionary
        /// </summary>
        /// <param name="translationTable"></param>
        public static void Load(Dictionary<string, Dictionary<int, string>> translationTable)
        {
            // Replaces the whole table rather than merging, so translations added earlier are
            // dropped, and later AddTranslation calls write into the dictionary passed here.
            _translationTable = translationTable;
        }

        /// <summary>
        /// Adds a translation for the English sentence. 
        /// </summary>
        /// <param name="sEnglishsentence"></param>
        /// <param name="lcid">Locale id of the translation</param>
        /// <param name="sTranslation"></param>
        /// <example>"Text in English".AddTranslation(2067, "Tekst in het Vlaams");</example>
        /// <returns>The original English sentence</returns>
        public static string AddTranslation(this string sEnglishsentence, int lcid, string sTranslation)
        {
            // Wraps the single pair so both overloads share the add-or-overwrite logic.
            var newTranslation = new Dictionary<int, string> { { lcid, sTranslation } };
            AddTranslation(sEnglishsentence, newTranslation);
            // Returns the English key unchanged so a call can be chained into Translate or T.
            return sEnglishsentence;
        }

        public static string AddTranslation(string sEnglishsentence, Dictionary<int, string> lcidTranslations)
        {
            // Creates the per-sentence entry on first use; the English sentence itself is the
            // lookup key, so the match is exact and case-sensitive.
            if (!_translationTable.ContainsKey(sEnglishsentence))
            {
                _translationTable.Add(sEnglishsentence, new Dictionary<int, string>());
            }
            foreach (KeyValuePair<int, string> translation in lcidTranslations)
            {
                // A repeated lcid overwrites the earlier translation instead of throwing, so the
                // last call wins.
                if (_translationTable[sEnglishsentence].ContainsKey(translation.Key))
                {
                    _translationTable[sEnglishsentence][translation.Key] = translation.Value;
                }
                else
                {
                    _translationTable[sEnglishsentence].Add(translation.Key, translation.Value);
                }
            }
            return sEnglishsentence;
        }

        /// <summary>
        /// Get a translation of the English sentence, if it has a translation in the current locale. If not, the English sentence is returned.
        /// </summary>
        /// <param name="sEnglishSentence"></param>
        /// <returns></returns>
        /// <example>"Text in English".T();</example>
        public static string T(this string sEnglishSentence)
        {
            return Translate(sEnglishSentence);
        }
        /// <summary>
        /// Get a translation of the English sentence, if it has a translation in the current locale. If not, the English sentence is returned.
        /// </summary>
        /// <param name="sEnglishSentence"></param>
        /// <returns></returns>
        /// <example>"Text in English".Translate();</example>
        public static string Translate(this string sEnglishSentence)
        {
            // Unknown sentences fall back to the English text rather than failing.
            if (!_translationTable.ContainsKey(sEnglishSentence))
            {
                return sEnglishSentence;
            }

            var translations = _translationTable[sEnglishSentence];
            // Only an exact locale id matches, with no fallback to a parent culture; for example
            // 1043 does not match 2067.
            return translations.ContainsKey(Lcid) ? translations[Lcid] : sEnglishSentence;
        }
        #endregion

        #region Members
        private static Dictionary<string, Dictionary<int, string>> _translationTable = new Dictionary<string, Dictionary<int, string>>();
        /// <summary>
        /// Read once when the class is first used, so a later change to CurrentUICulture does not
        /// affect the language chosen.
        /// </summary>
        private static readonly int Lcid = CultureInfo.CurrentUICulture.LCID;
        #endregion
    }
}
