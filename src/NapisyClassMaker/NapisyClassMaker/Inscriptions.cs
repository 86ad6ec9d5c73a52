/*
 * Holds the parsed content of the inscriptions file. Inscriptions2 keeps one entry's identifier, a
 * comment flag and its text per language code. Inscriptions is a simpler holder with a plain list
 * of texts. CharacterDescription records how often a character occurs and what it is replaced by,
 * for the statistics file.
 */
using System;
using System.Collections.Generic;

namespace NapisyClassMaker
{
    /// <summary>
    /// Klasa przechowująca informację o identyfikatorze napisu oraz przypisanym do niego wartościom.
    /// Format pliku wejściowego --> ID_NAPISU | Napis_w_jezyku1 | Napis_w_jezyku2 | ...
    /// </summary>
    public class Inscriptions
    {
        private String m_sInscriptionId;
        private List<String> m_inscriptionList = new List<string>();

        public Inscriptions(String sId)
        {
            this.m_sInscriptionId = sId;
        }

        public String InscriptionId
        {
            get { return m_sInscriptionId; }
            set { m_sInscriptionId = value; }
        }

        public List<String> InscriptionsList
        {
            get { return m_inscriptionList; }
        }

    }

    /// <summary>
    /// Klasa przechowująca informację o identyfikatorze napisu oraz wartościach dla poszczególnych języków.
    /// Napisy przyjmują postać dictionary .. kluczem jest kod języka
    /// </summary>
    public class Inscriptions2
    {

        private String m_sInscriptionId;
        /// <summary>
        /// When true, the entry stands for a comment or blank line, and InscriptionId holds the raw
        /// line text rather than an identifier.
        /// </summary>
        private Boolean m_isComment = false;
        private Dictionary<String, String> m_languageInscriptions = new Dictionary<String, String>();

        public Inscriptions2()
        {

        }

        public Inscriptions2(String sInscriptionId)
        {
            this.m_sInscriptionId = sInscriptionId;
        }

        public Boolean IsComment
        {
            get { return m_isComment; }
            set { m_isComment = value; }
        }

        public String InscriptionId
        {
            get { return m_sInscriptionId; }
            set { m_sInscriptionId = value; }
        }

        public Dictionary<String, String> LanguageInscriptions
        {
            get { return m_languageInscriptions; }
        }

        /// <summary>
        /// Uses Dictionary.Add, so setting a second text for the same language code throws an
        /// ArgumentException instead of overwriting the first.
        /// </summary>
        public void SetTranslation(String sLangCode, String sText)
        {
            this.m_languageInscriptions.Add(sLangCode, sText);
        }

        /// <summary>
        /// Returns null rather than throwing when the language code has no text.
        /// </summary>
        public String GetTranslation(String sLangCode)
        {
            if (m_languageInscriptions.ContainsKey(sLangCode))
            {
                return m_languageInscriptions[sLangCode];
            }
            return null;
        }

    }

    public class CharacterDescription
    {
        private Char m_character;
        private String m_replacement;
        /// <summary>
        /// Set to zero by the constructor and raised by one for each occurrence the caller counts;
        /// Replacement is empty when no substitution is defined for the character.
        /// </summary>
        private Int32 m_frequency;

        public CharacterDescription(Char character, String replacement)
        {
            this.m_character = character;
            this.m_replacement = replacement;
            this.m_frequency = 0;
        }

        public Char Character
        {
            get { return m_character; }
        }

        public String Replacement
        {
            get { return m_replacement; }
        }

        public Int32 Frequency
        {
            get { return m_frequency; }
            set { m_frequency = value; }
        }

    }

}
