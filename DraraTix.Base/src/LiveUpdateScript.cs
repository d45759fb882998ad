/*
 * Holds one project's update script in memory and moves it between an XML file and its properties.
 * The constructor reads the file at workScript through ToData, then sets the two script paths from
 * its arguments and calls ValidateScript. UpdateScriptData writes the current state back through
 * ToXmlElement. FileList and DialogsEulaList are read and written item by item, through each
 * item's own ToData and ToXmlElement. Errors from reading or writing are caught and kept as text
 * in FileOperationMessage, which ValidateScript folds into IsValid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DraraTix.Base
{
    #region LiveUpdateScript

    /// <summary>
    /// The update script of one project: where its files come from, the files themselves and the
    /// state of the comparison, read from and written to a "LiveUpdateScript" XML file. Read and
    /// write failures go into FileOperationMessage, which is empty on success.
    /// </summary>
    public class LiveUpdateScript
    {
        #region Class members

        private string _projectName;
        private string _productCode;
        private string _downloadUrl;
        private string _appFolder;
        private string _appName;
        private string _appArguments;
        private string _liveUpdateWorkScript;
        private string _liveUpdateLogScript;
        private string _serviceWorkScript;
        private string _serviceLogScript;
        private string _tempFolder;
        private string _liveUpdateStatus;
        private DateTime _comparisonTime;
        private int _filesCount;
        private int _filesToUpdate;
        private int _filesSucceeded;
        private int _filesFailed;
        private string _defaultLicenseLanguage;
        private string _historyUrl;
        private string _historyFilename;
        private bool _historyAutoTransfer;
        private List<LiveUpdateObject> _fileList;
        private List<LicenseAgreement> _dialogsEulaList;
        private string _fileOperationMessage;

        #endregion

        #region Properties

        /// <summary>
        /// Set when the script is read and again by ValidateScript.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Every property here follows one pattern: the setter stores the value only when it
        /// differs from the current one, and nothing else runs, so assigning an equal value leaves
        /// the state as it was. Strings are compared by content and the two lists by reference, so
        /// a new list holding the same items still replaces the old one.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                if (ProjectName != value)
                {
                    _projectName = value;
                }
            }
        }

        public string ProductCode
        {
            get { return _productCode; }
            set
            {
                if (ProductCode != value)
                {
                    _productCode = value;
                }
            }
        }

        public string DownloadUrl
        {
            get { return _downloadUrl; }
            set
            {
                if (DownloadUrl != value)
                {
                    _downloadUrl = value;
                }
            }
        }

        public string AppFolder
        {
            get { return _appFolder; }
            set
            {
                if (AppFolder != value)
                {
                    _appFolder = value;
                }
            }
        }

        public string AppName
        {
            get { return _appName; }
            set
            {
                if (AppName != value)
                {
                    _appName = value;
                }
            }
        }

        public string AppArguments
        {
            get { return _appArguments; }
            set
            {
                if (AppArguments != value)
                {
                    _appArguments = value;
                }
            }
        }

        public string LiveUpdateWorkScript
        {
            get { return _liveUpdateWorkScript; }
            set
            {
                if (LiveUpdateWorkScript != value)
                {
                    _liveUpdateWorkScript = value;
                }
            }
        }

        public string LiveUpdateLogScript
        {
            get { return _liveUpdateLogScript; }
            set
            {
                if (LiveUpdateLogScript != value)
                {
                    _liveUpdateLogScript = value;
                }
            }
        }

        public string ServiceWorkScript
        {
            get { return _serviceWorkScript; }
            set
            {
                if (ServiceWorkScript != value)
                {
                    _serviceWorkScript = value;
                }
            }
        }

        public string ServiceLogScript
        {
            get { return _serviceLogScript; }
            set
            {
                if (ServiceLogScript != value)
                {
                    _serviceLogScript = value;
                }
            }
        }

        public string TempFolder
        {
            get { return _tempFolder; }
            set
            {
                if (TempFolder != value)
                {
                    _tempFolder = value;
                }
            }
        }

        public string LiveUpdateStatus
        {
            get { return _liveUpdateStatus; }
            set
            {
                if (LiveUpdateStatus != value)
                {
                    _liveUpdateStatus = value;
                }
            }
        }

        public DateTime ComparisonTime
        {
            get { return _comparisonTime; }
            set
            {
                if (ComparisonTime != value)
                {
                    _comparisonTime = value;
                }
            }
        }

        /// <summary>
        /// FilesCount and the three counters after it are stored as read or set; no code in this
        /// class computes them from FileList, so they and FileList.Count can differ.
        /// </summary>
        public int FilesCount
        {
            get { return _filesCount; }
            set
            {
                if (FilesCount != value)
                {
                    _filesCount = value;
                }
            }
        }

        public int FilesToUpdate
        {
            get { return _filesToUpdate; }
            set
            {
                if (FilesToUpdate != value)
                {
                    _filesToUpdate = value;
                }
            }
        }

        public int FilesSucceeded
        {
            get { return _filesSucceeded; }
            set
            {
                if (FilesSucceeded != value)
                {
                    _filesSucceeded = value;
                }
            }
        }

        public int FilesFailed
        {
            get { return _filesFailed; }
            set
            {
                if (FilesFailed != value)
                {
                    _filesFailed = value;
                }
            }
        }

        public string DefaultLicenseLanguage
        {
            get { return _defaultLicenseLanguage; }
            set
            {
                if (DefaultLicenseLanguage != value)
                {
                    _defaultLicenseLanguage = value;
                }
            }
        }

        public string HistoryUrl
        {
            get { return _historyUrl; }
            set
            {
                if (HistoryUrl != value)
                {
                    _historyUrl = value;
                }
            }
        }

        public string HistoryFilename
        {
            get { return _historyFilename; }
            set
            {
                if (HistoryFilename != value)
                {
                    _historyFilename = value;
                }
            }
        }

        public bool HistoryAutoTransfer
        {
            get { return _historyAutoTransfer; }
            set
            {
                if (HistoryAutoTransfer != value)
                {
                    _historyAutoTransfer = value;
                }
            }
        }

        public List<LiveUpdateObject> FileList
        {
            get { return _fileList; }
            set
            {
                if (FileList != value)
                {
                    _fileList = value;
                }
            }
        }

        public List<LicenseAgreement> DialogsEulaList
        {
            get { return _dialogsEulaList; }
            set
            {
                if (DialogsEulaList != value)
                {
                    _dialogsEulaList = value;
                }
            }
        }

        public string FileOperationMessage
        {
            get { return _fileOperationMessage; }
            set
            {
                if (FileOperationMessage != value)
                {
                    _fileOperationMessage = value;
                }
            }
        }

        #endregion

        #region Constructors

        public LiveUpdateScript(string workScript, string logScript, Tools.ResultCode result)
        {
            // Cleared before the read, so a read that succeeds leaves it empty, which
            // ValidateScript requires before it reports the script as valid.
            FileOperationMessage = string.Empty;
            // The lists are created before the read. If the file can't be opened, or ToData throws
            // before its last two steps, they stay empty lists rather than null, and ToXmlElement
            // can still enumerate them.
            FileList = new List<LiveUpdateObject>();
            DialogsEulaList = new List<LicenseAgreement>();
            try
            {
                // Any failure here lands in the catch: a missing file, malformed XML or a number
                // ToData can't parse. Properties that ToData assigned before the failing step keep
                // those values.
                using (var stream = File.OpenRead(workScript))
                {
                    ToData(XDocument.Load(stream).Root);
                }
            }
            catch (Exception e)
            {
                // Only the message is kept. The constructor then goes on to set the paths and
                // validate as usual.
                FileOperationMessage = e.Message;
            }
            // Set after the read, so the paths passed in replace whatever LiveUpdateWorkScript and
            // LiveUpdateLogScript elements the file held; they are set even when the read failed.
            LiveUpdateWorkScript = workScript;
            LiveUpdateLogScript = logScript;
            // Runs last because it depends on FileOperationMessage, ProjectName and DownloadUrl as
            // the read left them.
            ValidateScript();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A script needs to have been read, and needs its project name and download URL.
        /// </summary>
        public void ValidateScript()
        {
            // Whitespace-only text fails too: a ProjectName of "  " or an empty DownloadUrl makes
            // IsValid false even after a clean read. Only this method sets IsValid, so after
            // changing properties or calling UpdateScriptData it must be called again to refresh
            // the flag.
            IsValid = string.IsNullOrEmpty(FileOperationMessage)
                      && !string.IsNullOrWhiteSpace(ProjectName)
                      && !string.IsNullOrWhiteSpace(DownloadUrl);
        }

        /// <summary>
        /// Reads every property from the children of element by name, without checking the root's
        /// own name. A missing child gives an empty string, 0, false or DateTime.MinValue. A child
        /// that is present but holds text the parser rejects, including an empty FilesCount
        /// element, throws and stops the read at that step.
        /// </summary>
        public void ToData(XElement element)
        {
            var node = element.Element("ProjectName");
            ProjectName = node?.Value ?? string.Empty;

            node = element.Element("ProductCode");
            ProductCode = node?.Value ?? string.Empty;

            node = element.Element("DownloadUrl");
            DownloadUrl = node?.Value ?? string.Empty;

            node = element.Element("AppFolder");
            AppFolder = node?.Value ?? string.Empty;

            node = element.Element("AppName");
            AppName = node?.Value ?? string.Empty;

            node = element.Element("AppArguments");
            AppArguments = node?.Value ?? string.Empty;

            node = element.Element("LiveUpdateWorkScript");
            LiveUpdateWorkScript = node?.Value ?? string.Empty;

            node = element.Element("LiveUpdateLogScript");
            LiveUpdateLogScript = node?.Value ?? string.Empty;

            node = element.Element("ServiceWorkScript");
            ServiceWorkScript = node?.Value ?? string.Empty;

            node = element.Element("ServiceLogScript");
            ServiceLogScript = node?.Value ?? string.Empty;

            node = element.Element("TempFolder");
            TempFolder = node?.Value ?? string.Empty;

            node = element.Element("LiveUpdateStatus");
            LiveUpdateStatus = node?.Value ?? string.Empty;

            // DateTime.Parse reads back the ISO 8601 text that XElement writes for ComparisonTime
            // in ToXmlElement; other text is interpreted by the current culture's rules.
            node = element.Element("ComparisonTime");
            ComparisonTime = ((node == null)
                                ? default(DateTime)
                                : DateTime.Parse(node.Value));

            node = element.Element("FilesCount");
            FilesCount = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("FilesToUpdate");
            FilesToUpdate = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("FilesSucceeded");
            FilesSucceeded = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("FilesFailed");
            FilesFailed = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("DefaultLicenseLanguage");
            DefaultLicenseLanguage = node?.Value ?? string.Empty;

            node = element.Element("HistoryUrl");
            HistoryUrl = node?.Value ?? string.Empty;

            node = element.Element("HistoryFilename");
            HistoryFilename = node?.Value ?? string.Empty;

            // An absent element means false. bool.Parse accepts "true" or "false" in any letter
            // case, which is the form ToXmlElement writes, and throws on any other text.
            node = element.Element("HistoryAutoTransfer");
            HistoryAutoTransfer = (node != null) && bool.Parse(node.Value);

            // A missing FileList element gives an empty list. Otherwise each File child, in
            // document order, becomes one LiveUpdateObject filled by its own ToData, and children
            // with other names are ignored.
            FileList = element.Element("FileList")?.Elements("File").Select(item =>
            {
                var liveUpdateObject = new LiveUpdateObject();
                liveUpdateObject.ToData(item);
                return liveUpdateObject;
            }).ToList() ?? new List<LiveUpdateObject>();

            // Same scheme for the licence dialogs: only LicenseAgreement children are read, and a
            // missing DialogsEulaList element gives an empty list.
            DialogsEulaList = element.Element("DialogsEulaList")?.Elements("LicenseAgreement").Select(item =>
            {
                var licenseAgreement = new LicenseAgreement();
                licenseAgreement.ToData(item);
                return licenseAgreement;
            }).ToList() ?? new List<LicenseAgreement>();
        }

        /// <summary>
        /// Writes the same element names ToData reads, in a fixed order, so a written script reads
        /// back into the same values. ToData finds list items only in children named File and
        /// LicenseAgreement, so the lists round-trip only if each item's ToXmlElement uses those
        /// names. XElement writes numbers, the date and the flag in XML's invariant forms, and a
        /// null string as an empty element.
        /// </summary>
        public XElement ToXmlElement()
        {
            return
                (new XElement("LiveUpdateScript",
                    new XElement("ProjectName", ProjectName),
                    new XElement("ProductCode", ProductCode),
                    new XElement("DownloadUrl", DownloadUrl),
                    new XElement("AppFolder", AppFolder),
                    new XElement("AppName", AppName),
                    new XElement("AppArguments", AppArguments),
                    new XElement("LiveUpdateWorkScript", LiveUpdateWorkScript),
                    new XElement("LiveUpdateLogScript", LiveUpdateLogScript),
                    new XElement("ServiceWorkScript", ServiceWorkScript),
                    new XElement("ServiceLogScript", ServiceLogScript),
                    new XElement("TempFolder", TempFolder),
                    new XElement("LiveUpdateStatus", LiveUpdateStatus),
                    new XElement("ComparisonTime", ComparisonTime),
                    new XElement("FilesCount", FilesCount),
                    new XElement("FilesToUpdate", FilesToUpdate),
                    new XElement("FilesSucceeded", FilesSucceeded),
                    new XElement("FilesFailed", FilesFailed),
                    new XElement("DefaultLicenseLanguage", DefaultLicenseLanguage),
                    new XElement("HistoryUrl", HistoryUrl),
                    new XElement("HistoryFilename", HistoryFilename),
                    new XElement("HistoryAutoTransfer", HistoryAutoTransfer),
                    new XElement("FileList", FileList.Select(item => item.ToXmlElement())),
                    new XElement("DialogsEulaList", DialogsEulaList.Select(item => item.ToXmlElement()))));
        }

        /// <summary>
        /// Writes the script to path, replacing any file already there; a failure leaves its
        /// message in FileOperationMessage. IsValid is not recomputed here.
        /// </summary>
        public void UpdateScriptData(string path)
        {
            // Cleared first, so afterwards the message reflects only this write and not an earlier
            // read error.
            FileOperationMessage = string.Empty;
            try
            {
                Tools.CreateDirectoryIfMissing(path);
                // File.Create truncates an existing file before Save runs, so a failure during
                // Save can leave the file shorter than the script.
                using (var stream = File.Create(path))
                {
                    ToXmlElement().Save(stream);
                }
            }
            catch (Exception e)
            {
                FileOperationMessage = e.Message;
            }
        }

        #endregion
    }

    #endregion

}
