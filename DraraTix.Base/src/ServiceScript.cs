/*
 * Holds the service's work script: its ServiceObject file list plus the counters and times of the
 * run. It moves that state between an XML file and its properties. The parameterless constructor
 * gives an empty script; the path constructor runs it first, then reads the file through ToData
 * and sets IsValid. UpdateScriptData writes the state back through ToXmlElement. Read and write
 * errors are not kept on the object; they are written to the log file Tools.LuDebugFilename,
 * tagged S001 and S002.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DraraTix.Base
{
    #region ServiceScript

    /// <summary>
    /// The script handed to the LiveUpdate service: the files to work on and the state of the work,
    /// read from and written to a "ServiceScript" XML file. A script that could not be read, or that
    /// has no project name, is not valid.
    /// </summary>
    public class ServiceScript
    {
        #region Class members

        private string _projectName;
        private string _tempFolder;
        private string _workScript;
        private string _logScript;
        private DateTime _creationTime;
        private DateTime _completionTime;
        private int _filesCount;
        private int _filesSucceeded;
        private int _filesFailed;
        private string _workStatus;
        private List<ServiceObject> _fileList;

        #endregion

        #region Properties

        /// <summary>
        /// Only the path constructor sets this. It stays false for a script made with the
        /// parameterless constructor, and nothing here updates it after later changes or writes.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Setters store a value only when it differs from the current one; for FileList the
        /// comparison is by reference.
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

        public string WorkScript
        {
            get { return _workScript; }
            set
            {
                if (WorkScript != value)
                {
                    _workScript = value;
                }
            }
        }

        public string LogScript
        {
            get { return _logScript; }
            set
            {
                if (LogScript != value)
                {
                    _logScript = value;
                }
            }
        }

        /// <summary>
        /// Both times are DateTime.MinValue when their element is missing; nothing in this class
        /// sets them from the clock.
        /// </summary>
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set
            {
                if (CreationTime != value)
                {
                    _creationTime = value;
                }
            }
        }

        public DateTime CompletionTime
        {
            get { return _completionTime; }
            set
            {
                if (CompletionTime != value)
                {
                    _completionTime = value;
                }
            }
        }

        /// <summary>
        /// The counters are stored as given; nothing here ties them to FileList.Count.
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

        public string WorkStatus
        {
            get { return _workStatus; }
            set
            {
                if (WorkStatus != value)
                {
                    _workStatus = value;
                }
            }
        }

        public List<ServiceObject> FileList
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

        #endregion

        #region Constructors

        /// <summary>
        /// Strings and FileList start non-null, so ToXmlElement works on a fresh script, and the
        /// path constructor has these values to fall back on when reading fails.
        /// </summary>
        public ServiceScript()
        {
            ProjectName = string.Empty;
            TempFolder = string.Empty;
            WorkScript = string.Empty;
            LogScript = string.Empty;
            WorkStatus = string.Empty;
            FileList = new List<ServiceObject>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so a failed read leaves empty values,
        /// except for properties ToData set before the failing step.
        /// </summary>
        public ServiceScript(string path) : this()
        {
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    ToData(XDocument.Load(stream).Root);
                }
                // Inside the try, so IsValid becomes true only after the whole read succeeded and
                // ProjectName has non-whitespace text. A script with an empty or missing
                // ProjectName reads without error yet stays invalid.
                IsValid = !string.IsNullOrWhiteSpace(ProjectName);
            }
            catch (Exception e)
            {
                // The failure is only logged; the exception does not leave the constructor, so
                // callers learn of it through IsValid alone.
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, $"ERROR #S001. Unable to read service script \"{path}\": {e.Message} >>");
                IsValid = false;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the children of element by name without checking the root's name. Missing children
        /// fall back to empty, 0 or DateTime.MinValue. Present text that the parsers reject throws
        /// to the caller; in the path constructor that throw is caught and logged.
        /// </summary>
        public void ToData(XElement element)
        {
            var node = element.Element("ProjectName");
            ProjectName = node?.Value ?? string.Empty;

            node = element.Element("TempFolder");
            TempFolder = node?.Value ?? string.Empty;

            node = element.Element("WorkScript");
            WorkScript = node?.Value ?? string.Empty;

            node = element.Element("LogScript");
            LogScript = node?.Value ?? string.Empty;

            node = element.Element("CreationTime");
            CreationTime = ((node == null)
                                ? default(DateTime)
                                : DateTime.Parse(node.Value));

            node = element.Element("CompletionTime");
            CompletionTime = ((node == null)
                                ? default(DateTime)
                                : DateTime.Parse(node.Value));

            node = element.Element("FilesCount");
            FilesCount = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("FilesSucceeded");
            FilesSucceeded = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("FilesFailed");
            FilesFailed = ((node == null) ? 0 : int.Parse(node.Value));

            node = element.Element("WorkStatus");
            WorkStatus = node?.Value ?? string.Empty;

            // Only File children of FileList are read, in order, each through
            // ServiceObject.ToData; a missing FileList element gives an empty list.
            FileList = element.Element("FileList")?.Elements("File").Select(item =>
            {
                var serviceObject = new ServiceObject();
                serviceObject.ToData(item);
                return serviceObject;
            }).ToList() ?? new List<ServiceObject>();
        }

        /// <summary>
        /// Uses the same names ToData reads, so a saved script reads back with the same values;
        /// XElement writes the dates in ISO 8601 form, which DateTime.Parse accepts.
        /// </summary>
        public XElement ToXmlElement()
        {
            return
                (new XElement("ServiceScript",
                    new XElement("ProjectName", ProjectName),
                    new XElement("TempFolder", TempFolder),
                    new XElement("WorkScript", WorkScript),
                    new XElement("LogScript", LogScript),
                    new XElement("CreationTime", CreationTime),
                    new XElement("CompletionTime", CompletionTime),
                    new XElement("FilesCount", FilesCount),
                    new XElement("FilesSucceeded", FilesSucceeded),
                    new XElement("FilesFailed", FilesFailed),
                    new XElement("WorkStatus", WorkStatus),
                    new XElement("FileList", FileList.Select(item => item.ToXmlElement()))));
        }

        /// <summary>
        /// Overwrites any file at path. On failure the error is logged with tag S002 and the method
        /// returns normally, so the caller gets no sign of it.
        /// </summary>
        public void UpdateScriptData(string path)
        {
            try
            {
                Tools.CreateDirectoryIfMissing(path);
                using (var stream = File.Create(path))
                {
                    ToXmlElement().Save(stream);
                }
            }
            catch (Exception e)
            {
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, $"ERROR #S002. Unable to write service script \"{path}\": {e.Message} >>");
            }
        }

        #endregion
    }

    #endregion

}
