/*
 * Turns language codes into Language values and looks up texts by language and numeric id.
 * Translation reads the embedded resource Texts.tsv once, on the first lookup, into a static
 * dictionary keyed by language and id and shared by all instances. Texte passes ids to
 * Translation.Find, which tries the instance's language first and then, if UseDefaultText is set,
 * English.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DraraTix.Base;

namespace LiveUpdate.Translation
{
    /// <summary>
    /// Maps the language codes of Tools.ConvertToBririLixLanguage to DraraTix.Base.Language; an
    /// unknown code gives Language.NotSet.
    /// </summary>
    public class Sprachen
    {
        /// <summary>
        /// Keys are matched with the default case-sensitive comparer, so "gb" is not found and
        /// gives NotSet.
        /// </summary>
        private static readonly Dictionary<string, Language> Codes = new Dictionary<string, Language>
        {
            { "D", Language.German }, { "GB", Language.English }, { "DK", Language.Danish }, { "E", Language.Spanish },
            { "I", Language.Italian }, { "PL", Language.Polish }, { "F", Language.French }, { "NL", Language.Dutch },
            { "CZ", Language.Czech }, { "H", Language.Hungarian }, { "RM", Language.Romanian }, { "CH", Language.Chinese },
            { "RU", Language.Russian }, { "KO", Language.Korean }, { "JP", Language.Japanese }, { "PT", Language.PortugesePt },
            { "FI", Language.Finnisch }, { "HR", Language.Croatian }, { "SL", Language.Slovenian }, { "SV", Language.Swedish },
            { "BG", Language.Bulgarian }, { "TR", Language.Turkish }, { "GR", Language.Greek }, { "TW", Language.ChineseTrad },
            { "N", Language.Norwegian }, { "BR", Language.PortugeseBr }, { "LVA", Language.Latvian }, { "SVE", Language.SwedishESSVE }
        };

        public Language this[string code]
        {
            get
            {
                Language language;
                // A null code is looked up as the empty string, which has no entry, so it also
                // gives NotSet instead of throwing.
                return Codes.TryGetValue(code ?? string.Empty, out language) ? language : Language.NotSet;
            }
        }
    }

    /// <summary>
    /// The language pack of the wizard, read from the embedded Texts.tsv (id, language, text per
    /// line). English is the default language.
    /// </summary>
    public class Translation
    {
        private const Language DefaultLanguage = Language.English;
        private static Dictionary<Tuple<Language, int>, string> texts;

        public Translation(Language language)
        {
            Language = language;
            Texte = new Texte(this);
        }

        public Language Language { get; }

        /// <summary>With this set, an id without a text in Language gives the default language's text.</summary>
        public bool UseDefaultText { get; set; }

        public Texte Texte { get; }

        /// <summary>
        /// For a German Translation and an id that has only an English line, this returns the empty
        /// string, or the English text when UseDefaultText is set. An id with no text in either
        /// language gives the empty string.
        /// </summary>
        internal string Find(int id)
        {
            string text;
            if (Texts.TryGetValue(Tuple.Create(Language, id), out text)) return text;
            if (UseDefaultText && Texts.TryGetValue(Tuple.Create(DefaultLanguage, id), out text)) return text;
            return string.Empty;
        }

        private static Dictionary<Tuple<Language, int>, string> Texts
        {
            get
            {
                // Loaded once; later calls return the cached dictionary.
                if (texts != null) return texts;
                texts = new Dictionary<Tuple<Language, int>, string>();
                using (var reader = new StreamReader(typeof(Translation).Assembly.GetManifestResourceStream("LiveUpdate.Translation.Texts.tsv")))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Splitting into at most three parts keeps any tabs inside the text: a
                        // line of four tab-separated parts 7, English, A and B gives id 7,
                        // language English and the text A, a tab, B. Lines with fewer than three
                        // parts are skipped. The language part must name a Language member
                        // exactly, and a bad name or id throws. A repeated language and id pair
                        // keeps the last line.
                        string[] fields = line.Split(new[] { '\t' }, 3);
                        if (fields.Length == 3)
                            texts[Tuple.Create((Language)Enum.Parse(typeof(Language), fields[1]), int.Parse(fields[0]))] = fields[2];
                    }
                }
                return texts;
            }
        }
    }

    public class Texte
    {
        private readonly Translation translation;

        public Texte(Translation translation)
        {
            this.translation = translation;
        }

        public string GetText(int id)
        {
            return translation.Find(id);
        }
    }
}
