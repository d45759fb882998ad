/*
 * Holds one file operation for the service and its progress, and converts it to and from a File
 * XML element. The constructor gives every string an empty value and leaves the numbers at 0 and
 * ExtractArchive at false. ToData overwrites each property from the element's children, falling
 * back to those same values for a missing child, and ToXmlElement writes them back under the same
 * names. ServiceScript reads and writes its FileList through these two methods.
 */
using System.Xml.Linq;

namespace DraraTix.Base
{
    #region ServiceObject

    /// <summary>
    /// One file operation handed to the LiveUpdate service, kept as a "File" XML element of a
    /// service script.
    /// </summary>
    public class ServiceObject
    {
        #region Class members

        private string _action;
        private string _sourceFile;
        private string _targetFile;
        private string _checksum;
        private long _fileSize;
        private long _receivedBytes;
        private int _receivedPercentage;
        private bool _extractArchive;
        private int _attemptsCount;
        private int _statusCode;
        private string _statusMessage;
        private string _currentState;

        #endregion

        #region Properties

        /// <summary>
        /// As with every property here, the setter stores the value only when it differs, and
        /// nothing else runs, so assigning an equal value changes nothing.
        /// </summary>
        public string Action
        {
            get { return _action; }
            set
            {
                if (Action != value)
                {
                    _action = value;
                }
            }
        }

        public string SourceFile
        {
            get { return _sourceFile; }
            set
            {
                if (SourceFile != value)
                {
                    _sourceFile = value;
                }
            }
        }

        public string TargetFile
        {
            get { return _targetFile; }
            set
            {
                if (TargetFile != value)
                {
                    _targetFile = value;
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

        /// <summary>
        /// FileSize and ReceivedBytes are long, so sizes past int's limit of 2,147,483,647 bytes
        /// fit; ToData parses them with long.Parse.
        /// </summary>
        public long FileSize
        {
            get { return _fileSize; }
            set
            {
                if (FileSize != value)
                {
                    _fileSize = value;
                }
            }
        }

        public long ReceivedBytes
        {
            get { return _receivedBytes; }
            set
            {
                if (ReceivedBytes != value)
                {
                    _receivedBytes = value;
                }
            }
        }

        /// <summary>
        /// Stored as given; nothing here derives it from ReceivedBytes and FileSize, so the three
        /// values stay independent of one another.
        /// </summary>
        public int ReceivedPercentage
        {
            get { return _receivedPercentage; }
            set
            {
                if (ReceivedPercentage != value)
                {
                    _receivedPercentage = value;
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

        /// <summary>
        /// Stored, read and written like the other counters; nothing in this class increments it.
        /// </summary>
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
        /// With empty strings a fresh object writes empty elements, and it matches what ToData
        /// yields when those children are missing.
        /// </summary>
        public ServiceObject()
        {
            Action = string.Empty;
            SourceFile = string.Empty;
            TargetFile = string.Empty;
            Checksum = string.Empty;
            StatusMessage = string.Empty;
            CurrentState = string.Empty;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Missing children give the constructor's defaults, so reading an element with no children
        /// leaves the object equal to a fresh one. A present child whose text long.Parse, int.Parse
        /// or bool.Parse rejects, including an empty one, throws.
        /// </summary>
        public void ToData(XElement element)
        {
            var node = element.Element("Action");
            Action = node?.Value ?? string.Empty;

            node = element.Element("SourceFile");
            SourceFile = node?.Value ?? string.Empty;

            node = element.Element("TargetFile");
            TargetFile = node?.Value ?? string.Empty;

            node = element.Element("Checksum");
            Checksum = node?.Value ?? string.Empty;

            node = element.Element("FileSize");
            FileSize = ((node == null) ? (long) 0 : long.Parse(node.Value));

            node = element.Element("ReceivedBytes");
            ReceivedBytes = ((node == null) ? (long) 0 : long.Parse(node.Value));

            node = element.Element("ReceivedPercentage");
            ReceivedPercentage = ((node == null) ? 0 : int.Parse(node.Value));

            // Absent means false; bool.Parse takes "true" or "false" in any letter case and throws
            // on anything else.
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
        }

        /// <summary>
        /// The element name File is what ServiceScript.ToData selects under FileList, and each
        /// child name matches the one ToData reads, so a written object reads back with the same
        /// values.
        /// </summary>
        public XElement ToXmlElement()
        {
            return
                (new XElement("File",
                    new XElement("Action", Action),
                    new XElement("SourceFile", SourceFile),
                    new XElement("TargetFile", TargetFile),
                    new XElement("Checksum", Checksum),
                    new XElement("FileSize", FileSize),
                    new XElement("ReceivedBytes", ReceivedBytes),
                    new XElement("ReceivedPercentage", ReceivedPercentage),
                    new XElement("ExtractArchive", ExtractArchive),
                    new XElement("AttemptsCount", AttemptsCount),
                    new XElement("StatusCode", StatusCode),
                    new XElement("StatusMessage", StatusMessage),
                    new XElement("CurrentState", CurrentState)));
        }

        #endregion
    }

    #endregion

}
