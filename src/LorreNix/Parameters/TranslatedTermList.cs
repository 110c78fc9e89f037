/*
 * Stores one text in several languages as language and translation pairs and looks up the
 * translation for a language code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.Parameters
{
    [System.Serializable]
    public class TranslatedTermList
    {
        public List<TranslatedTerm> translatedTerms = new List<TranslatedTerm>();

        public string GetTranslation(string language)
        {
            // Exact, case-sensitive match; the first pair wins when a language appears twice.
            TranslatedTerm term = translatedTerms.Find(x => x.language == language);
            if(term != null)
            {
                return term.translation;
            }
            else
            {
                return "";
            }
        }
    }

    [System.Serializable]
    public class TranslatedTerm
    {
        public string language;
        public string translation;
    }
}
