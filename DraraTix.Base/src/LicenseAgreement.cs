/*
 * Holds a language code and URL for a license agreement and maps them to and from a
 * LicenseAgreement XML element with Language and Url children. Both constructors default to
 * "en-gb" and an empty URL. IsEmpty treats the agreement as absent whenever the URL is blank,
 * whatever the language.
 */
using System.Xml.Linq;

namespace DraraTix.Base
{
    #region LicenseAgreement

    public class LicenseAgreement
    {
        #region Class members

        private string _language;
        private string _url;

        #endregion

        #region Properties

        public string Language
        {
            get { return _language; }
            set
            {
                if (Language != value)
                {
                    _language = value;
                }
            }
        }

        public string Url
        {
            get { return _url; }
            set
            {
                if (Url != value)
                {
                    _url = value;
                }
            }
        }

        #endregion

        #region Constructors

        public LicenseAgreement()
        {
            Language = "en-gb";
            Url = string.Empty;
        }

        /// <summary>
        /// A null, empty or whitespace language falls back to "en-gb", so Language is never blank
        /// right after construction.
        /// </summary>
        public LicenseAgreement(string language)
        {
            if (string.IsNullOrWhiteSpace(language))
            {
                language = "en-gb";
            }

            Language = language;
            Url = string.Empty;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads direct child elements only; a missing Language becomes an empty string, not the
        /// constructors' "en-gb" default.
        /// </summary>
        public void ToData(XElement element)
        {
            var node = element.Element("Language");
            Language = node?.Value ?? string.Empty;

            node = element.Element("Url");
            Url = node?.Value ?? string.Empty;
        }

        public XElement ToXmlElement()
        {
            return
                (new XElement("LicenseAgreement",
                    new XElement("Language", Language),
                    new XElement("Url", Url)));
        }

        public bool IsEmpty()
        {
            return (string.IsNullOrWhiteSpace(Url));
        }

        #endregion
    }

    #endregion

}
