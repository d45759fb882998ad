/*
 * Describes one file entry of a live update: where the file sits on the server, where it goes
 * locally, how it is compared, and its download status. ToData fills every property from the child
 * elements of an XML element, and ToXmlElement writes them back under a File element with the same
 * child names, so its output can be read by ToData. IsValid is recomputed by ValidateObject only
 * at the end of the constructor and of ToData. Setting properties directly afterwards leaves it
 * unchanged until ToData runs again.
 */
using System;
using System.Xml.Linq;

namespace DraraTix.Base
{
    #region LiveUpdateObject

    public class LiveUpdateObject
    {
        #region Class members

        private string _moduleName;
        private string _moduleDescription;
        private string _serverFilename;
        private string _serverFileChecksum;
        private string _targetFolder;
        private string _originalFilename;
        private string _checksum;
        private long _size;
        private long _serverFileSize;
        private string _version;
        private DateTime _lastWriteTime;
        private string _comparisonCriteria;
        private bool _extractArchive;
        private int _attemptsCount;
        private int _statusCode;
        private string _statusMessage;
        private string _currentState;

        #endregion

        #region Properties

        /// <summary>
        /// True only when the server filename, target folder, original filename and comparison
        /// criteria are non-blank and the value the criteria demands is present. A freshly
        /// constructed object is invalid because those strings start empty.
        /// </summary>
        public bool IsValid { get; private set; }

        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                if (ModuleName != value)
                {
                    _moduleName = value;
                }
            }
        }

        public string ModuleDescription
        {
            get { return _moduleDescription; }
            set
            {
                if (ModuleDescription != value)
                {
                    _moduleDescription = value;
                }
            }
        }

        public string ServerFilename
        {
            get { return _serverFilename; }
            set
            {
                if (ServerFilename != value)
                {
                    _serverFilename = value;
                }
            }
        }

        /// <summary>
        /// Not checked by ValidateObject, unlike Checksum, which is required only when the criteria
        /// is checksum.
        /// </summary>
        public string ServerFileChecksum
        {
            get { return _serverFileChecksum; }
            set
            {
                if (ServerFileChecksum != value)
                {
                    _serverFileChecksum = value;
                }
            }
        }

        public string TargetFolder
        {
            get { return _targetFolder; }
            set
            {
                if (TargetFolder != value)
                {
                    _targetFolder = value;
                }
            }
        }

        public string OriginalFilename
        {
            get { return _originalFilename; }
            set
            {
                if (OriginalFilename != value)
                {
                    _originalFilename = value;
                }
            }
        }

        public string Checksum
        {
            get { return _checksum; }
            set
            {
                if (Checksum != value)
                {
                    _checksum = value;
                }
            }
        }

        public long Size
        {
            get { return _size; }
            set
            {
                if (Size != value)
                {
                    _size = value;
                }
            }
        }

        public long ServerFileSize
        {
            get { return _serverFileSize; }
            set
            {
                if (ServerFileSize != value)
                {
                    _serverFileSize = value;
                }
            }
        }

        public string Version
        {
            get { return _version; }
            set
            {
                if (Version != value)
                {
                    _version = value;
                }
            }
        }

        public DateTime LastWriteTime
        {
            get { return _lastWriteTime; }
            set
            {
                if (LastWriteTime != value)
                {
                    _lastWriteTime = value;
                }
            }
        }

        /// <summary>
        /// Drives ValidateObject: "version" in any case requires Version, and "checksum" requires
        /// Checksum. Any other non-blank value needs neither.
        /// </summary>
        public string ComparisonCriteria
        {
            get { return _comparisonCriteria; }
            set
            {
                if (ComparisonCriteria != value)
                {
                    _comparisonCriteria = value;
                }
            }
        }

        public bool ExtractArchive
        {
            get { return _extractArchive; }
            set
            {
                if (ExtractArchive != value)
                {
                    _extractArchive = value;
                }
            }
        }

        public int AttemptsCount
        {
            get { return _attemptsCount; }
            set
            {
                if (AttemptsCount != value)
                {
                    _attemptsCount = value;
                }
            }
        }

        public int StatusCode
        {
            get { return _statusCode; }
            set
            {
                if (StatusCode != value)
                {
                    _statusCode = value;
                }
            }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                if (StatusMessage != value)
                {
                    _statusMessage = value;
                }
            }
        }

        public string CurrentState
        {
            get { return _currentState; }
            set
            {
                if (CurrentState != value)
                {
                    _currentState = value;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts every string as empty rather than null, which ValidateObject relies on when it
        /// lowercases ComparisonCriteria. The closing validation leaves IsValid false.
        /// </summary>
        public LiveUpdateObject()
        {
            ModuleName = string.Empty;
            ModuleDescription = string.Empty;
            ServerFilename = string.Empty;
            ServerFileChecksum = string.Empty;
            TargetFolder = string.Empty;
            OriginalFilename = string.Empty;
            Checksum = string.Empty;
            Size = 0;
            ServerFileSize = 0;
            Version = string.Empty;
            LastWriteTime = default(DateTime);
            ComparisonCriteria = string.Empty;
            ExtractArchive = false;
            AttemptsCount = 0;
            StatusCode = 0;
            StatusMessage = string.Empty;
            CurrentState = string.Empty;
            ValidateObject();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Missing child elements fall back to empty strings, zero, false or default DateTime. A
        /// present element with unparseable text makes the matching Parse call throw before
        /// ValidateObject runs, and the properties read before it stay overwritten.
        /// </summary>
        public void ToData(XElement element)
        {
            var node = element.Element("ModuleName");
            ModuleName = node?.Value ?? string.Empty;

            node = element.Element("ModuleDescription");
            ModuleDescription = node?.Value ?? string.Empty;

            node = element.Element("ServerFilename");
            ServerFilename = node?.Value ?? string.Empty;

            node = element.Element("ServerFileChecksum");
            ServerFileChecksum = node?.Value ?? string.Empty;

            // A present folder is made to end in a backslash, e.g. "C:\Apps" becomes "C:\Apps\",
            // and a path already ending in one is left as is. A present but empty element becomes
            // a single backslash, which is not blank and so passes the folder check; a missing
            // element stays empty and fails it.
            node = element.Element("TargetFolder");
            if (node == null)
            {
                TargetFolder = string.Empty;
            }
            else
            {
                TargetFolder = node.Value;
                if (!TargetFolder.EndsWith("\\"))
                {
                    TargetFolder += "\\";
                }
            }

            node = element.Element("OriginalFilename");
            OriginalFilename = node?.Value ?? string.Empty;

            node = element.Element("Checksum");
            Checksum = node?.Value ?? string.Empty;

            // long.Parse with default styles rejects thousands separators and decimals, and throws
            // OverflowException beyond the long range; the same applies to the int fields below.
            node = element.Element("Size");
            Size = ((node == null) ? 0 : long.Parse(node.Value));

            node = element.Element("ServerFileSize");
            ServerFileSize = ((node == null) ? 0 : long.Parse(node.Value));

            node = element.Element("Version");
            Version = node?.Value ?? string.Empty;

            // DateTime.Parse follows the current culture's rules, and it also accepts the ISO 8601
            // text that ToXmlElement writes for LastWriteTime.
            node = element.Element("LastWriteTime");
            LastWriteTime = ((node == null)
                                ? default(DateTime)
                                : DateTime.Parse(node.Value));

            node = element.Element("ComparisonCriteria");
            ComparisonCriteria = node?.Value ?? string.Empty;

            // A missing element means false; bool.Parse accepts "true" or "false" in any case,
            // matching the lowercase text written for booleans.
            node = element.Element("ExtractArchive");
            ExtractArchive = (node != null) && bool.Parse(node.Value);

            node = element.Element("AttemptsCount");
            AttemptsCount = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("StatusCode");
            StatusCode = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("StatusMessage");
            StatusMessage = node?.Value ?? string.Empty;

            node = element.Element("CurrentState");
            CurrentState = node?.Value ?? string.Empty;

            ValidateObject();
        }

        /// <summary>
        /// Writes every property, including empty ones, so ToData later finds every element
        /// present; an empty TargetFolder therefore reads back as a single backslash. Numbers,
        /// booleans and LastWriteTime are formatted by LINQ to XML's XmlConvert rules rather than
        /// the current culture.
        /// </summary>
        public XElement ToXmlElement()
        {
            return
                (new XElement("File",
                    new XElement("ModuleName", ModuleName),
                    new XElement("ModuleDescription", ModuleDescription),
                    new XElement("ServerFilename", ServerFilename),
                    new XElement("ServerFileChecksum", ServerFileChecksum),
                    new XElement("TargetFolder", TargetFolder),
                    new XElement("OriginalFilename", OriginalFilename),
                    new XElement("Checksum", Checksum),
                    new XElement("Size", Size),
                    new XElement("ServerFileSize", ServerFileSize),
                    new XElement("Version", Version),
                    new XElement("LastWriteTime", LastWriteTime),
                    new XElement("ComparisonCriteria", ComparisonCriteria),
                    new XElement("ExtractArchive", ExtractArchive),
                    new XElement("AttemptsCount", AttemptsCount),
                    new XElement("StatusCode", StatusCode),
                    new XElement("StatusMessage", StatusMessage),
                    new XElement("CurrentState", CurrentState)));
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Starts from valid and clears the flag for each failed rule, so every rule is checked and
        /// any single failure is enough. For example, criteria "Checksum" with a blank Checksum
        /// gives false even when every filename and the folder are set.
        /// </summary>
        private void ValidateObject()
        {
            IsValid = true;

            if (string.IsNullOrWhiteSpace(ServerFilename))
            {
                IsValid = false;
            }

            if (string.IsNullOrWhiteSpace(TargetFolder))
            {
                IsValid = false;
            }

            if (string.IsNullOrWhiteSpace(OriginalFilename))
            {
                IsValid = false;
            }

            if (string.IsNullOrWhiteSpace(ComparisonCriteria))
            {
                IsValid = false;
            }

            // ToLower makes the criteria match case-insensitively. It needs ComparisonCriteria to
            // be non-null, which holds after the constructor and after ToData.
            if (ComparisonCriteria.ToLower() == "version")
            {
                if (string.IsNullOrWhiteSpace(Version))
                {
                    IsValid = false;
                }
            }

            if (ComparisonCriteria.ToLower() == "checksum")
            {
                if (string.IsNullOrWhiteSpace(Checksum))
                {
                    IsValid = false;
                }
            }
        }

        #endregion
    }

    #endregion

}
