/*
 * Static helpers for a live-update client: they resolve and create its working folders, check HTTP
 * connectivity and proxy settings, download, compare and delete files, and turn an update script's
 * file list into a service work script. Settings reach the methods through the static Param*
 * properties, and these must be set first, because several methods call Equals directly on
 * ParamProxy or ParamRunMode. The folder path properties are built lazily and cached in private
 * fields, so later changes to the parameters they read are not picked up. Most failures are caught
 * and logged through WriteLogRecordToFile to LuDebugFilename as one-line records, with newlines
 * replaced by " §§ ", and are then returned as bool or ResultCode values.
 */
namespace DraraTix.Base
{
    //
    // Using
    //
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography;
    //
    // Begin Tools
    //
    public class Tools
    {
        //
        // Private Members
        //
        private const string Vendor = "BririLix-Soft";
        /// <summary>
        /// Path segments joined with Vendor under the common application data folder by
        /// LuServiceScriptFolder, LuServiceFilesFolder and GetCommonAppDataFolder.
        /// </summary>
        private const string LiveUpdateFolderName = "LiveUpdate";
        private const string LiveUpdateFilesDirectory = "LiveUpdateFiles";

        /// <summary>
        /// Lazy caches for the path properties below. An empty string means the path has not been
        /// built yet; once filled, the value is returned unchanged for the rest of the process.
        /// </summary>
        private static string _liveUpdateFolder = string.Empty;
        private static string _luDebugFilename = string.Empty;
        private static string _bririlixLocalAppDataFolder = string.Empty;
        private static string _luServiceScriptFolder = string.Empty;
        private static string _luServiceFilesFolder = string.Empty;

        // Culture code -> BririLix CountryCode
        private static readonly string[,] LangCodes =
        {
            { "DE-DE", "D" }, { "EN-GB", "GB" }, { "EN-US", "GB" }, { "DA-DK", "DK" }, { "ES-ES", "E" },
            { "IT-IT", "I" }, { "PL-PL", "PL" }, { "TR-TR", "TR" }, { "FR-FR", "F" }, { "EL-GR", "GR" },
            { "LV-LV", "LVA" }, { "NL-NL", "NL" }, { "CS-CZ", "CZ" }, { "HU-HU", "H" }, { "RO-RO", "RM" },
            { "ZH-CN", "CH" }, { "RU-RU", "RU" }, { "KO-KR", "KO" }, { "JA-JP", "JP" }, { "FI-FI", "FI" },
            { "PT-PT", "PT" }, { "HR-HR", "HR" }, { "SL-SI", "SL" }, { "SV-SE", "SV" }, { "BG-BG", "BG" },
            { "ZH-TW", "TW" }, { "PT-BR", "BR" }, { "NN-NO", "N" }, { "SV-SE", "SVE" }
        };

        //
        // Public Members
        //

        // Enum CredentialsType
        public enum CredentialsType
        {
            None = 0,
            Default = 1,
            Network = 2,
            User = 3
        }

        // Enum ExitCodes: integer
        public enum ExitCodes
        {
            None = 0,
            UpdatesAvailable = 1,
            NoUpdates = 2,
            Uploading = 3,
            ScriptNotFound = 4,
            ScriptNotValid = 5,
            FileNotFound = 6,
            ConnectionError = 7,
            DownloadError = 8,
            Hotfix = 9,
            CheckException = 98,
            UnknownError = 99
        }

        // Enum ProxyAuthenticationRequired
        public enum ProxyAuthenticationRequired
        {
            No = 0,
            Yes = 1,
            WrongLanSettings = 2,
            Timeout = 3,
            Basic = 4,
            Digest = 5,
            NTLM = 6,
            UnsupportedError = 10
        }

        // Enum ResultCode
        public enum ResultCode
        {
            /// <summary>
            /// The numbers only partly match FileOperationsResultCode: FileNotFound 5,
            /// InputOutputException 6, WebException 8, WrongChecksum 9, NeedToBeUpdated 100 and
            /// SelectedForUpdate 101 agree, but PathTooLong (24 against 3) and DirectoryNotFound
            /// (21 against 4) differ, so casting between the two enums through int does not keep
            /// the meaning.
            /// </summary>
            None = 0,
            Success = 1,
            ArgumentException = 2,
            Known = 3, // Script file known to exist
            FileNotFound = 5, // Source file not found
            InputOutputException = 6,
            WebException = 8,
            WrongChecksum = 9,
            ZipExtractException = 12,
            DirectoryExists = 20,
            DirectoryNotFound = 21, // Destination directory not found
            WrongDirectoryName = 22,
            UnauthorizedAccess = 23,
            PathTooLong = 24,
            UnsupportedError = 99,
            /// <summary>
            /// WriteServiceScript compares each LiveUpdateObject.StatusCode with a ResultCode
            /// filter cast to int, so StatusCode is expected to hold values from this enum.
            /// </summary>
            NeedToBeUpdated = 100,
            SelectedForUpdate = 101
        }

        // Enum FileOperationsResultCode
        public enum FileOperationsResultCode
        {
            None = 0,
            Success = 1,
            ArgumentException = 2,
            PathTooLong = 3,
            DirectoryNotFound = 4,
            FileNotFound = 5,
            InputOutputException = 6,
            NotSupported = 7,
            WebException = 8,
            WrongChecksum = 9,
            NeedToBeUpdated = 100,
            SelectedForUpdate = 101
        }

        // Struct: FileOperationsState
        public struct FileOperationsState
        {
            public FileOperationsResultCode Code;
            public string Message;
            public string StackTrace;
        }

        // Enum ServiceAction
        public enum ServiceAction
        {
            None = 0,
            Download = 1,
            Copy = 2,
            Delete = 3
        }

        // Enum UpdateHistoryFields
        public enum UpdateHistoryFields
        {
            ProjectName = 0,
            BuildNumber = 1,
            ReleaseDate = 2
        }

        // Class: UsingProxyInfo
        public class UsingProxyInfo
        {
            public bool ProxyIsInUse { get; set; }
            public ProxyAuthenticationRequired ProxyAuthenticationRequired { get; set; }

            /// <summary>
            /// Both properties are filled by live network calls during construction, so creating an
            /// instance can block for up to the 6000 ms request timeout in
            /// IsProxyAuthenticationRequired, and an invalid url throws from new Uri in
            /// IsProxyInUse.
            /// </summary>
            public UsingProxyInfo(string url)
            {
                ProxyIsInUse = IsProxyInUse(url);
                ProxyAuthenticationRequired = IsProxyAuthenticationRequired(url);
            }
        }

        // Public property: ParamRunMode
        public static string ParamRunMode {get; set;}

        // Public property: ParamClientFolder
        public static string ParamClientFolder {get; set;}

        // Public property: ParamClientName
        public static string ParamClientName {get; set;}

        // Public property: ParamClientDisplayName
        public static string ParamClientDisplayName {get; set;}

        // Public property: ParamWorkScript
        public static string ParamWorkScript {get; set;}

        // Public property: ParamLogScript
        public static string ParamLogScript {get; set;}

        // Public property: ParamLanguage
        public static string ParamLanguage {get; set;}

        // Public property: ParamCloseApp
        public static string ParamCloseApp {get; set;}

        // Public property: ParamDebugMode
        public static string ParamDebugMode { get; set; }

        // Public property: ParamProxy
        public static string ParamProxy { get; set; }

        // Public property: ParamSkin
        public static string ParamSkin { get; set; }

        // Public property: ParamWizardCaption
        public static string ParamWizardCaption { get; set; }



        // Public property: LuDebugFilename
        public static string LuDebugFilename
        {
            get
            {
                // Cached after the first call, so the log location is fixed by whatever
                // ParamLogScript or ParamWorkScript held at that moment.
                if (_luDebugFilename != "")
                    return _luDebugFilename;
                // The log script's folder is preferred and the work script's folder is the
                // fallback. For example, ParamLogScript "C:\Data\log.xml" gives
                // "C:\Data\lu_debug.log". If both are blank, GetDirectoryName returns null or
                // empty and the vendor folder under local app data is used.
                string logFolder = Path.GetDirectoryName(string.IsNullOrWhiteSpace(ParamLogScript) ? ParamWorkScript : ParamLogScript);
                if (string.IsNullOrWhiteSpace(logFolder))
                    logFolder = BririLixLocalAppDataFolder;
                // Creating the folder here means later File.AppendAllText calls in
                // WriteLogRecordToFile don't fail because the directory is missing.
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);
                _luDebugFilename = logFolder + @"\lu_debug.log";
                return _luDebugFilename;
            }
        }

        // Public property: BririLixLocalAppDataFolder
        public static string BririLixLocalAppDataFolder
        {
            get
            {
                if (_bririlixLocalAppDataFolder != "")
                    return _bririlixLocalAppDataFolder;
                // The path keeps a trailing separator, and the directory is created on first
                // access.
                _bririlixLocalAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + Vendor + @"\";
                if (!Directory.Exists(_bririlixLocalAppDataFolder))
                    Directory.CreateDirectory(_bririlixLocalAppDataFolder);
                return _bririlixLocalAppDataFolder;
            }
        }

        // Public property: LuServiceScriptFolder
        public static string LuServiceScriptFolder
        {
            get
            {
                if (_luServiceScriptFolder != "")
                    return _luServiceScriptFolder;
                // Builds CommonApplicationData\BririLix-Soft\LiveUpdate\LiveUpdateFiles\ and
                // creates it. The result matches GetLiveUpdateFilesDirectory, but this version is
                // cached.
                _luServiceScriptFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                                         Vendor + @"\" + LiveUpdateFolderName + @"\" + LiveUpdateFilesDirectory + @"\";
                if (!Directory.Exists(_luServiceScriptFolder))
                    Directory.CreateDirectory(_luServiceScriptFolder);
                return _luServiceScriptFolder;
            }
        }

        // Public property: LuServiceFilesFolder
        public static string LuServiceFilesFolder
        {
            get
            {
                if (_luServiceFilesFolder != "")
                    return _luServiceFilesFolder;
                // Builds the ServiceFiles path with a trailing separator. Unlike the getters
                // above, it does not create the directory.
                _luServiceFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                                         Vendor + @"\" + LiveUpdateFolderName + @"\" + "ServiceFiles" + @"\";
                return _luServiceFilesFolder;
            }
        }

        // Public property: LiveUpdateFolder
        public static string LiveUpdateFolder
        {
            get
            {
                if (_liveUpdateFolder != string.Empty)
                    return _liveUpdateFolder;
                // CodeBase is a file URI. Path.GetDirectoryName turns it into a "file:\"-prefixed
                // directory, and the Replace below removes that prefix and adds a trailing
                // separator. If no directory can be derived, the null or empty value is cached as
                // it is.
                var location = Assembly.GetExecutingAssembly().CodeBase;
                _liveUpdateFolder = Path.GetDirectoryName(location);
                if (!string.IsNullOrWhiteSpace(_liveUpdateFolder))
                    _liveUpdateFolder = _liveUpdateFolder.Replace(@"file:\", "") + @"\";
                return _liveUpdateFolder;
            }
        }


        //
        // Public methods
        //

        // Method: IsLiveUpdateConnectionOk
        public static bool IsLiveUpdateConnectionOk(string url)
        {
            // ParamProxy must not be null, because Equals is called on it directly. Only the exact
            // lowercase "on" turns on the proxy setup.
            if (ParamProxy.Equals("on"))
            {
                // The GetProxy result is thrown away. The lasting effect is that the process-wide
                // default proxy now sends the current user's default credentials on every later
                // WebRequest.
                WebRequest.DefaultWebProxy.GetProxy(new Uri(url));
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            }
            using (var client = new WebClient())
            {
                try
                {
                    // The URL counts as reachable as soon as OpenRead returns. The stream is
                    // closed without being read, so only connection and response headers are
                    // tested.
                    using (var stream = client.OpenRead(url))
                    {
                        stream?.Close();
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // Each log record stays on one line: newlines in the exception message and
                    // stack trace become " §§ ", and " >>" ends the record.
                    var message = "ERROR #I200. An error occurred by testing Internet connection: §§ ";
                    message += e.Message.Replace(Environment.NewLine, " §§ ") + " §§ ";
                    message += e.StackTrace.Replace(Environment.NewLine, " §§ ") + " >>";
                    WriteLogRecordToFile(LuDebugFilename, message);
                }
            }
            return false;
        }

        // Method: DownloadFile
        public static ResultCode DownloadFile(string sourceFile, string targetFile)
        {
            ResultCode result;
            // A blank source or target is rejected before any proxy, network or disk work happens.
            if (string.IsNullOrWhiteSpace(sourceFile) | string.IsNullOrWhiteSpace(targetFile))
            {
                string message = @"ERROR #I006. Wrong arguments. >>";
                WriteLogRecordToFile(LuDebugFilename, message);
                return ResultCode.ArgumentException;
            }

            // If proxy is in use, try to get proxy configuration
            if (ParamProxy.Equals("on"))
            {
                // Same proxy setup as IsLiveUpdateConnectionOk. A malformed sourceFile throws
                // UriFormatException here, outside the try, so it reaches the caller.
                Uri uri = new Uri(sourceFile);
                WebRequest.DefaultWebProxy.GetProxy(uri);
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            }

            try
            {
                using (var client = new WebClient())
                {
                    // Creates the target's parent folder first. Its ResultCode is not checked; if
                    // the folder is still missing, client.DownloadFile throws and the catch below
                    // handles it.
                    CreateDirectoryIfMissing(targetFile);
                    client.DownloadFile(sourceFile, targetFile);
                    result = ResultCode.Success;
                }
            }
            catch (Exception e)
            {
                string message = $"ERROR #I201. An error occurred while downloading file \"{targetFile}\": §§ ";
                message += e.Message.Replace(Environment.NewLine, " §§ ") + " §§ ";
                message += e.StackTrace.Replace(Environment.NewLine, " §§ ") + " >>";
                WriteLogRecordToFile(LuDebugFilename, message);
                // Every exception is reported as WebException, including disk and permission
                // errors on the target side.
                result = ResultCode.WebException;
            }
            return result;
        }

        // Method: HttpFileExists
        public static bool HttpFileExists(string url)
        {
            HttpWebResponse response = null;
            bool result;

            // If proxy is in use, try to get proxy configuration
            if (ParamProxy.Equals("on"))
            {
                Uri uri = new Uri(url);
                WebRequest.DefaultWebProxy.GetProxy(uri);
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            }

            // WebRequest.Create sits outside the try, so a malformed url is not turned into false.
            var request = (HttpWebRequest)WebRequest.Create(url);
            // HEAD asks for headers only, so existence is checked without downloading the body.
            request.Method = "HEAD";
            try
            {
                // A non-success HTTP status such as 404 makes GetResponse throw WebException,
                // which the catch turns into false. Exceptions of other types are not caught.
                response = (HttpWebResponse)request.GetResponse();
                result = true;
            }
            catch (WebException e)  // WebException can be "File not found"
            {
                string message = "ERROR #I202. Exception occurred in HttpFileExists: §§ ";
                message += e.Message.Replace(Environment.NewLine, " §§ ") + " §§ ";
                message += e.StackTrace.Replace(Environment.NewLine, " §§ ") + " >>";
                WriteLogRecordToFile(LuDebugFilename, message);
                result = false;
            }
            finally
            {
                // Runs on both paths. The response is null when GetResponse threw, hence the
                // null-conditional.
                response?.Close();
            }
            return result;
        }

        // Method: CreateDirectoryIfMissing
        public static ResultCode CreateDirectoryIfMissing(string path)
        {
            // The 247-character limit applies to the whole path passed in, which may include a
            // file name, not only to the directory part.
            if (path.Length > 247)
                return ResultCode.PathTooLong;
            // The argument is treated as a file path and its parent is created. For example,
            // "C:\Temp\a\b.txt" gives "C:\Temp\a". A bare "b.txt" gives an empty directory, and a
            // relative "x\b.txt" fails IsPathRooted; both return WrongDirectoryName. A null path
            // throws on .Length above.
            var directory = Path.GetDirectoryName(path);
            // Wrong directory?
            if (string.IsNullOrWhiteSpace(directory) | !Path.IsPathRooted(directory))
                return ResultCode.WrongDirectoryName;
            // Directory exists?
            if (Directory.Exists(directory))
                return ResultCode.DirectoryExists;
            // Create directory
            try
            {
                // CreateDirectory also creates any missing parent folders in one call.
                Directory.CreateDirectory(directory);
                return ResultCode.Success;
            }
            catch (Exception e)
            {
                // Any failure returns UnsupportedError rather than the UnauthorizedAccess,
                // PathTooLong or DirectoryNotFound codes.
                var message = $"ERROR #F100. Unable to create directory{directory}. §§ ";
                message += e.Message.Replace(Environment.NewLine, " §§ ") + " §§ ";
                message += e.StackTrace.Replace(Environment.NewLine, " §§ ") + " >>";
                WriteLogRecordToFile(LuDebugFilename, message);
                return ResultCode.UnsupportedError;
            }
        }

        // Method: EmptyDirectory
        public static void EmptyDirectory(string directory)
        {
            // A missing directory is a no-op. The directory itself is always kept; only its
            // contents are removed.
            if (!Directory.Exists(directory))
                return;
            DirectoryInfo dirInfo = new DirectoryInfo(directory);
            FileInfo[] fileInfo = dirInfo.GetFiles();
            // Top-level files are deleted first. Exceptions from Delete, such as a locked or
            // read-only file, are not caught and stop the method partway.
            foreach (var file in fileInfo)
                file.Delete();
            DirectoryInfo[] subDirectories = dirInfo.GetDirectories();
            // Delete(true) removes each subdirectory with everything inside it.
            foreach (var subDirectory in subDirectories)
                subDirectory.Delete(true);
        }

        // Method: GetParameterValue
        public static string GetParameterValue(string parameter)
        {
            if (string.IsNullOrWhiteSpace(parameter))
                return string.Empty;
            // Returns the text after the first colon. For "/mode:dialog", IndexOf is 5, pos is 6,
            // and the result is "dialog". With no colon, IndexOf is -1, pos is 0, and the whole
            // string comes back. Null or whitespace input gives an empty string.
            var pos = parameter.IndexOf(":", StringComparison.Ordinal) + 1;
            return parameter.Substring(pos);
        }

        // Method: IsUpdateNeeded
        public static bool IsUpdateNeeded(LiveUpdateObject item)
        {
            // The installed file's path is rebuilt from the directory part of TargetFolder. For
            // "C:\App\Bin\" GetDirectoryName gives "C:\App\Bin", then the separator and
            // OriginalFilename are added, for example "C:\App\Bin\tool.dll".
            string fullName = Path.GetDirectoryName(item.TargetFolder) + Path.DirectorySeparatorChar + item.OriginalFilename;
            // A file that is not installed always needs the update, whatever the comparison
            // criteria.
            if (!File.Exists(fullName))
                return true;
            // The criteria name is matched case-insensitively. ComparisonCriteria must not be
            // null, because ToLower is called on it.
            switch (item.ComparisonCriteria.ToLower())
            {
                case "version":
                    // Numeric version comparison. If the local file has no version resource, its
                    // version is null or empty and counts as older.
                    return IsLocalVersionOlder(GetFileVersion(fullName), item.Version);

                case "date":
                    // An update is needed only when the local file is strictly older than the
                    // recorded time. A newer local file never triggers one.
                    return GetLastWriteTime(fullName) < item.LastWriteTime;

                case "size":
                    // Any size difference, larger or smaller, triggers the update.
                    return GetFileSize(fullName) != item.Size;

                case "checksum":
                    // Ordinal, case-sensitive comparison against the uppercase hex from
                    // CalculateChecksumFromFile. An unreadable local file gives an empty checksum,
                    // which differs from any non-empty stored value.
                    return !string.Equals(CalculateChecksumFromFile(fullName), item.Checksum);

                default:
                    // Unknown criteria are treated as needing the update.
                    return true;
            }
        }

        // Method: CalculateChecksumFromFile
        public static string CalculateChecksumFromFile(string path)
        {
            // An empty string is the "no checksum" result both for a missing file and for a read
            // error.
            string checksum = string.Empty;
            if (!File.Exists(path))
                return checksum;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    using (var md5 = new MD5CryptoServiceProvider())
                    {
                        // MD5 gives 16 bytes. BitConverter writes them as uppercase hex pairs
                        // joined by dashes, such as "9E-10-7D…", and removing the dashes leaves a
                        // 32-character string.
                        checksum = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
                    }
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                string message = $"ERROR #F001. Exception occurred in CalculateChecksumFromFile: §§ ";
                message += e.Message.Replace(Environment.NewLine, " §§ ") + " §§ ";
                message += e.StackTrace.Replace(Environment.NewLine, " §§ ") + " >>";
                WriteLogRecordToFile(LuDebugFilename, message);
                // Resets to empty in case the failure happened partway through hashing.
                checksum = string.Empty;
            }
            return checksum;
        }

        // Method: GetFileSize
        public static long GetFileSize(string path)
        {
            // FileInfo.Length throws FileNotFoundException for a missing file; IsUpdateNeeded
            // checks File.Exists before calling this.
            FileInfo fileInfo = new FileInfo(path);
            return fileInfo.Length;
        }

        // Method: GetLastWriteTime
        public static DateTime GetLastWriteTime(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            return fileInfo.LastWriteTime;
        }

        // Method: IsLocalVersionOlder
        private static bool IsLocalVersionOlder(string localVersionString, string updateVersionString)
        {
            // A missing update version never asks for an update, even when the local version is
            // also missing.
            if (string.IsNullOrWhiteSpace(updateVersionString))
                return false;
            if (string.IsNullOrWhiteSpace(localVersionString))
                return true;
            // System.Version compares each component as a number, so "1.2.10" is newer than
            // "1.2.9". A string that is not a valid version throws here, and the exception goes to
            // the caller.
            Version localVersion = new Version(localVersionString);
            Version updateVersion = new Version(updateVersionString);
            return updateVersion > localVersion;
        }

        // Method: GetFileVersion
        public static string GetFileVersion(string path)
        {
            if (!File.Exists(path))
                return string.Empty;
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
            // FileVersion is null when the file has no version resource; IsLocalVersionOlder then
            // treats the local version as missing.
            return fvi.FileVersion;
        }

        // Method: IsDirectoryExistsAndNotEmpty
        public static bool IsDirectoryExistsAndNotEmpty(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;
            bool exist = Directory.Exists(path);
            // && makes sure the directory is enumerated only when it exists. Any single file or
            // subfolder counts as not empty.
            bool notEmpty = exist && Directory.EnumerateFileSystemEntries(path).Any();
            return exist & notEmpty;
        }

        // Method: WriteServiceScript
        public static void WriteServiceScript(LiveUpdateScript luScript, ServiceAction action, ResultCode filter)
        {
            // For Download, sources are resolved against the server URL. For every other action
            // they are resolved against the local temp folder, where the downloaded files are
            // expected.
            string rootFolder = action == ServiceAction.Download ? luScript.DownloadUrl : luScript.TempFolder;
            ServiceScript serviceScript = new ServiceScript
            {
                ProjectName = luScript.ProjectName,
                TempFolder = luScript.TempFolder,
                WorkScript = luScript.ServiceWorkScript,
                LogScript = luScript.ServiceLogScript,
                CreationTime = DateTime.Now,
                CompletionTime = DateTime.Now,
                FilesSucceeded = 0,
                FilesFailed = 0,
                WorkStatus = "Open"
            };
            // Only entries whose StatusCode equals the filter become service objects. For example,
            // filter NeedToBeUpdated keeps items with status 100.
            foreach (LiveUpdateObject item in luScript.FileList)
            {
                if (item.StatusCode != (int)filter)
                    continue;
                // Download writes into TempFolder under the server file name. Copy and Delete act
                // on TargetFolder under the original name. The strings are joined without a
                // separator, so both folders must end with one.
                string parentFolder = action == ServiceAction.Download ? luScript.TempFolder : item.TargetFolder;
                string targetFile = parentFolder + (action == ServiceAction.Download ? item.ServerFilename : item.OriginalFilename);
                // Rejects names that resolve outside their folder. For example, TempFolder
                // "C:\Tmp\" with ServerFilename "..\evil.dll" resolves to "C:\evil.dll" and the
                // entry is skipped and logged.
                if (!IsPathInsideFolder(parentFolder, targetFile))
                {
                    WriteLogRecordToFile(LuDebugFilename, $"Target file \"{targetFile}\" is outside of folder \"{parentFolder}\" and is skipped. >>");
                    continue;
                }
                string source = IsPathFull(item.ServerFilename) ? item.ServerFilename : rootFolder + item.ServerFilename;
                ServiceObject serviceObject = new ServiceObject
                {
                    Action = GetServiceCommandString(action),
                    SourceFile = source,  // source file                                        
                    TargetFile = targetFile, // target file
                    Checksum = action == ServiceAction.Download ? item.ServerFileChecksum : item.Checksum, // Checksum
                    FileSize = action == ServiceAction.Download ? item.ServerFileSize : item.Size,  // File size
                    ReceivedBytes = 0,  // Received bytes by downloading
                    ReceivedPercentage = 0,
                    ExtractArchive = item.ExtractArchive,
                    AttemptsCount = 0,
                    StatusCode = (int)ResultCode.None,
                    StatusMessage = "Waiting",
                    CurrentState = "Waiting"
                };
                // Each kept item gets a fresh progress state: zero bytes and attempts, status
                // None, and "Waiting".
                serviceScript.FileList.Add(serviceObject);
            }
            // FilesCount is set after filtering, so skipped and unmatched items are not counted.
            serviceScript.FilesCount = serviceScript.FileList.Count;
            // The assembled script and the ServiceWorkScript path are passed to UpdateScriptData.
            serviceScript.UpdateScriptData(luScript.ServiceWorkScript);
        }

        // Method: IsPathInsideFolder
        private static bool IsPathInsideFolder(string folder, string path)
        {
            try
            {
                // A trailing separator is forced onto the base so that sibling folders don't match
                // by prefix. "C:\Temp" becomes "C:\Temp\", so "C:\Temp2\x" is rejected while
                // "C:\Temp\x" passes. An empty folder means the current directory.
                string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                // GetFullPath has already resolved ".." segments, so the prefix test is done on
                // the real target. Case is ignored, as Windows paths are.
                return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that can't be normalized, for example one with invalid characters, is
                // treated as outside the folder.
                return false;
            }
        }

        // Method: IsPathFull
        private static bool IsPathFull(string path)
        {
            // A path counts as full only when it has a drive or UNC root. "C:\a.dll" (root "C:\")
            // and "\\srv\share\a.dll" pass. "\a.dll" has root "\" and fails the last check, and a
            // relative "a.dll" is not rooted.
            string pathRoot = Path.GetPathRoot(path);
            if (pathRoot == null || !Path.IsPathRooted(path))
                return false;
            return !pathRoot.Equals(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal);
        }

        // Method: GetServiceCommandString
        private static string GetServiceCommandString(ServiceAction command)
        {
            // Gives the text form of the action stored in ServiceObject.Action. Values outside the
            // enum fall back to "None".
            switch (command)
            {
                case ServiceAction.None:
                    return "None";

                case ServiceAction.Download:
                    return "Download";

                case ServiceAction.Copy:
                    return "Copy";

                case ServiceAction.Delete:
                    return "Delete";

                default:
                    return "None";
            }
        }

        // Method: DeleteFile
        public static void DeleteFile(string targetFile)
        {
            // A blank path or a missing file is a silent no-op.
            if (string.IsNullOrWhiteSpace(targetFile) | !File.Exists(targetFile))
                return;
            try
            {
                File.Delete(targetFile);
            }
            catch (Exception e)
            {
                string message = "ERROR #F002. Exception occurred deleting file: §§ ";
                message += targetFile + " §§ ";

                message += e.Message.Replace(Environment.NewLine, " §§ ") + " §§ ";
                message += e.StackTrace.Replace(Environment.NewLine, " §§ ") + " >>";
                // Delete failures, such as a locked file, are logged and swallowed, so callers get
                // no failure signal.
                WriteLogRecordToFile(LuDebugFilename, message);
            }
        }

        // Method: ConvertCodeToPath
        // {FolderId}FolderName -> C:\Users\UserName
        public static string ConvertCodeToPath(string folder)
        {
            // Paths without a leading "{" token are returned unchanged, and so are null or blank
            // ones.
            if (string.IsNullOrWhiteSpace(folder) || !folder.StartsWith(@"{"))
                return folder;
            // The token runs up to and including "}\". For "{LocalApplicationData}\Foo\a.txt" the
            // code is "{LocalApplicationData}\". If "}\" is missing, IndexOf is -1, the code
            // becomes "{", and the empty name makes Enum.Parse throw.
            string code = folder.Substring(0, folder.IndexOf(@"}\", StringComparison.Ordinal) + 2);
            // Splitting on both braces leaves the name at index 1, for example
            // "LocalApplicationData".
            string folderName = code.Split('{', '}')[1];
            // "Application" maps to ParamClientFolder. The token's trailing backslash is replaced
            // too, so that folder has to supply its own trailing separator.
            if (folderName == "Application")
                return folder.Replace(code, ParamClientFolder);
            // Any other name must be an Environment.SpecialFolder member, matched
            // case-sensitively; an unknown name throws ArgumentException. Replace swaps every
            // occurrence of the token, not only the leading one.
            string systemPath = Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), folderName)) + @"\";
            return folder.Replace(code, systemPath);
        }

        // Method: GetCommonAppDataFolder
        public static string GetCommonAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" +
                   Vendor + @"\" + LiveUpdateFolderName + @"\";
        }

        // Method: GetLiveUpdateFilesDirectory
        public static string GetLiveUpdateFilesDirectory()
        {
            return GetCommonAppDataFolder() + LiveUpdateFilesDirectory + @"\";
        }

        // Method: ConvertToBririLixLanguage
        // BririLix CountryCode: D, GB, DK, E, I, PL,
        //                   F, NL, CZ, H, RM, CH,
        //                   RU, KO, JP, FI, PT, HR,
        //                   SL, SV, BG, TR, GR, TW,
        //                   BR, N, LVA, SVE
        public static string ConvertToBririLixLanguage(string langParam)
        {
            // Both columns are compared after upper-casing, so a culture like "en-us" and a
            // country code like "gb" both work. A null langParam throws here.
            string langParamToUpper = langParam.ToUpper();
            int langCodeLength = LangCodes.GetLength(0);
            for (int i = 0; i < langCodeLength; i++)
            {
                // Rows are checked in order and the first match wins. "SV-SE" appears twice, so
                // that culture always gives "SV"; "SVE" is returned only when "SVE" itself is
                // passed.
                if (langParamToUpper.Equals(LangCodes[i, 0]) || langParamToUpper.Equals(LangCodes[i, 1]))
                    return LangCodes[i, 1];
            }
            // Unrecognised input falls back to the British English code.
            return "GB";
        }

        // Method: IsProxyInUse
        public static bool IsProxyInUse(string url)
        {
            // GetProxy returns the destination URI itself when the system proxy is bypassed for
            // it. Any other URI means traffic goes through a proxy.
            var oriUri = new Uri(url);
            string proxyUri = WebRequest.DefaultWebProxy.GetProxy(oriUri).ToString();
            return (proxyUri != oriUri.ToString());
        }

        // Method: IsProxyAuthenticationRequired
        public static ProxyAuthenticationRequired IsProxyAuthenticationRequired(string url)
        {
            var proxyAuthenticationRequired = ProxyAuthenticationRequired.No;
            // The shared default proxy's credentials are saved so they can be put back afterwards,
            // even though the test request uses its own system proxy object.
            var originalCredentials = WebRequest.DefaultWebProxy.Credentials;

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                // The request uses the system proxy with the current user's default credentials,
                // so "No" means either no proxy or a proxy that accepts those credentials.
                request.Proxy = WebRequest.GetSystemWebProxy();
                request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                request.Method = "GET";
                request.KeepAlive = false;
                // A 6000 ms limit bounds how long this check, and the UsingProxyInfo constructor,
                // can block.
                request.Timeout = 6000;

                // A full GET whose body reads to the end means no proxy challenge blocked it.
                using (var response = request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            var reader = new StreamReader(stream);
                            reader.ReadToEnd();
                            proxyAuthenticationRequired = ProxyAuthenticationRequired.No;
                        }
                    }
                }
            }
            catch (WebException e)
            {
                // DNS failure is reported as a LAN settings problem and a timeout as Timeout.
                // Other statuses are decided from the HTTP response.
                switch (e.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure:
                        proxyAuthenticationRequired = ProxyAuthenticationRequired.WrongLanSettings;
                        break;

                    case WebExceptionStatus.Timeout:
                        proxyAuthenticationRequired = ProxyAuthenticationRequired.Timeout;
                        break;

                    default:
                        var response = e.Response;
                        if (response != null)
                        {
                            // Only HTTP 407 means authentication is required. Any other error
                            // status, such as 404 or 500, leaves the result at No.
                            if (((HttpWebResponse)response).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                                proxyAuthenticationRequired = ProxyAuthenticationRequired.Yes;
                        }
                        else
                        {
                            // No response at all, for example a refused connection, can't be
                            // classified.
                            proxyAuthenticationRequired = ProxyAuthenticationRequired.UnsupportedError;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // Non-web failures, such as a malformed url, are reported as UnsupportedError
                // instead of being thrown.
                proxyAuthenticationRequired = ProxyAuthenticationRequired.UnsupportedError;
            }
            // Restored on every path because both catches handle all exceptions, so the check
            // leaves the shared proxy's credentials as it found them.
            WebRequest.DefaultWebProxy.Credentials = originalCredentials;
            return proxyAuthenticationRequired;
        }

        // Method: WriteLogRecordToFile
        public static void WriteLogRecordToFile(string filepath, string message)
        {
            // The filepath argument only decides whether anything is logged. Rotation and the
            // append below always use LuDebugFilename.
            if (string.IsNullOrWhiteSpace(filepath))
                return;
            // Rotation: once the log is over 1 MiB (1048576 bytes), it is copied to a .bak file,
            // replacing any previous one, and then deleted, so at most one older generation is
            // kept.
            if (File.Exists(LuDebugFilename) && new FileInfo(LuDebugFilename).Length > 1048576) //1024KB
            {
                var bakFile = LuDebugFilename.Replace(".log", ".bak");
                File.Copy(LuDebugFilename, bakFile, true);
                File.Delete(LuDebugFilename);
            }
            // Each record is prefixed with the local time in the current culture's default format
            // and the run mode in brackets, then ends with a newline.
            var msg = DateTime.Now + $" [{ParamRunMode}] " + message + Environment.NewLine;
            File.AppendAllText(LuDebugFilename, msg);
        }

        // Method: GetCommandLineParameters
        public static string GetCommandLineParameters()
        {
            char quote = '"';
            // Rebuilds a readable command line from the current parameters. Each value is wrapped
            // in double quotes. ParamRunMode must not be null.
            string paramLine = $@"Command line parameters: /mode:{quote}{ParamRunMode}{quote}";
            // Folder and name are joined, so the client part appears when either one is non-blank.
            if (!string.IsNullOrWhiteSpace(ParamClientFolder + ParamClientName))
                paramLine += $@" /client:{quote}{ParamClientFolder}{ParamClientName}{quote}";
            paramLine += $@" /script:{quote}{ParamWorkScript}{quote}";
            if (!string.IsNullOrWhiteSpace(ParamLogScript))
                paramLine += $@" /log:{quote}{ParamLogScript}{quote}";
            // Language is included only in dialog mode.
            if (ParamRunMode.Equals("dialog"))
                paramLine += $@" /language:{quote}{ParamLanguage}{quote}";
            // In getresult mode the proxy switch is left out. For example, mode "getresult" with
            // script "C:\s.xml" gives: Command line parameters: /mode:"getresult"
            // /script:"C:\s.xml".
            if (ParamRunMode.Equals("getresult"))
                return paramLine;
            paramLine += $@" /proxy:{quote}{ParamProxy}{quote}";
            return paramLine;
        }
    }
    // End of Tools

    // Enum Language: integer
    public enum Language
    {
        /// <summary>
        /// The numbering does not follow the row order of LangCodes (row 2 is EN-US, while 2 here
        /// is Danish), so a Language value can't be used as a LangCodes index.
        /// </summary>
        NotSet = -1,
        German = 0,
        English = 1,
        Danish = 2,
        Spanish = 3,
        Italian = 4,
        Polish = 5,
        French = 6,
        Dutch = 7,
        Czech = 8,
        Hungarian = 9,
        Romanian = 10,
        Chinese = 11,
        Russian = 12,
        Korean = 13,
        Japanese = 14,
        PortugesePt = 15,
        Finnisch = 16,
        Croatian = 17,
        Slovenian = 18,
        Swedish = 19,
        Bulgarian = 20,
        Turkish = 21,
        Greek = 22,
        ChineseTrad = 23,
        Norwegian = 24,
        PortugeseBr = 25,
        Latvian = 26,
        SwedishESSVE = 27
    }
}
