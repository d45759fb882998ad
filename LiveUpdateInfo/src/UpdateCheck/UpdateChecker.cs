/*
 * Checks a client install against a remote update script and records the outcome. The constructor
 * does all the preparation: it logs the start, moves any earlier log script aside, tests the
 * connection, creates the local folder, downloads the work script and loads it as a
 * LiveUpdateScript, which sets the update-required and valid flags. The launcher then reads
 * IsScriptValid and IsUpdateRequired, and calls CompareFiles only when the script is valid and no
 * update is flagged. CompareFiles gives each listed file a status, counts the results on the
 * script object and writes them back to the log script path.
 */
using System;
using System.IO;
using LiteralLookup;
using DraraTix.Base;

namespace UpdateCheck
{
    internal class UpdateChecker : IDisposable
    {
        #region Private Member Declarations

        /// <summary>
        /// Stays null when the connection, folder or download step fails, and CompareFiles then
        /// does nothing.
        /// </summary>
        private LiveUpdateScript _liveUpdateScript = null;
        private String _newWorkScriptSource = null;
        private String _newWorkScriptLocation;
        /// <summary>
        /// These flags keep their default of false on every early return, so a failed step reads as
        /// an invalid script with no update required.
        /// </summary>
        private Boolean _isScriptValid;
        private Boolean _isUpdateRequired;
        private Boolean _isConnectionOk;
        private Boolean _disposed;

        #endregion // Private Member Declarations

        #region Public Constructors

        /// <summary>
        /// The result code is passed through unchanged to the LiveUpdateScript constructor.
        /// </summary>
        public UpdateChecker(Tools.ResultCode result)
        {
            Tools.WriteLogRecordToFile(Tools.LuDebugFilename, StringTable.be(6446));
            Tools.WriteLogRecordToFile(Tools.LuDebugFilename, Tools.GetCommandLineParameters() + StringTable.be(6462));

            // Joins the live-update folder and the script's file name by plain string
            // concatenation, with no separator inserted between them.
            _newWorkScriptLocation = Tools.GetLiveUpdateFilesDirectory() + Path.GetFileName(Tools.ParamWorkScript);
            _newWorkScriptSource = Tools.ParamWorkScript;

            // Copies the previous log script to a suffixed name, overwriting any older copy, and
            // then deletes it so this run starts with no log script at that path.
            if (File.Exists(Tools.ParamLogScript))
            {
                File.Copy(Tools.ParamLogScript, Tools.ParamLogScript + StringTable.be(6474), true);
                File.Delete(Tools.ParamLogScript);
            }

            // Must run after the script source is assigned, because the connection test uses that
            // source.
            CheckConnection();            

            String message;
            if (_isConnectionOk)
            {
                message = StringTable.be(6486);
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, message);

                Tools.ResultCode rc = Tools.CreateDirectoryIfMissing(_newWorkScriptLocation);
                
                // A folder that already exists counts as success, just like a newly created one.
                if ((rc == Tools.ResultCode.Success) || (rc == Tools.ResultCode.DirectoryExists))
                {
                    // Download the script to the folder where the script will reside
                    Tools.ResultCode downloadResult = Tools.DownloadFile(_newWorkScriptSource, _newWorkScriptLocation);

                    if (downloadResult == Tools.ResultCode.Success)
                    {
                        // CompareFiles runs only when this object is non-null.
                        _liveUpdateScript = new LiveUpdateScript(_newWorkScriptLocation, Tools.ParamLogScript, result)
                        {
                            AppFolder = Tools.ParamClientFolder,
                            AppName = Tools.ParamClientName,
                            LiveUpdateLogScript = Tools.ParamLogScript
                        };
                        
                        // If theres an error in the file specified then return with error
                        if (_liveUpdateScript.FileOperationMessage != string.Empty)
                            return;

                        // The script's reported status is compared against a fixed string.
                        _isUpdateRequired = (_liveUpdateScript.LiveUpdateStatus == StringTable.be(6542));

                        if (_isUpdateRequired)
                        {
                            message = StringTable.be(6564);
                            Tools.WriteLogRecordToFile(Tools.LuDebugFilename, message);
                        }

                        // Validation runs after the update-required test, so that flag is set even
                        // when the script later proves invalid.
                        _liveUpdateScript.ValidateScript();

                        // The downloaded script is usable only when it is valid
                        _isScriptValid = _liveUpdateScript.IsValid;
                    }
                    else
                    {
                        message = StringTable.be(6640);
                        Tools.WriteLogRecordToFile(Tools.LuDebugFilename, message);
                        _isScriptValid = false;
                        return;
                    }
                }
                else
                {
                    // Names the folder that could not be created when one can be found, and
                    // otherwise falls back to a generic message.
                    message = Path.GetDirectoryName(_newWorkScriptLocation);
                    if (String.IsNullOrWhiteSpace(message))
                        message = StringTable.be(6778);
                    else
                        message = String.Format(StringTable.be(6706), message);

                    Tools.WriteLogRecordToFile(Tools.LuDebugFilename, message);
                    _isScriptValid = false;
                    return;
                }
            }
            else
            {
                // With no connection nothing is downloaded, so _liveUpdateScript stays null.
                _isScriptValid = false;
                message = StringTable.be(6906);
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, message);
            }
        }

        #endregion // Public Constructors

        #region Public Properties

        public bool IsConnectionOk()
        {
            return _isConnectionOk;
        }

        /// <summary>
        /// Called only by CheckConnection in this class.
        /// </summary>
        public void SetConnectionOk(bool value)
        {
            _isConnectionOk = value;
        }

        public Boolean IsScriptValid()
        {
            return _isScriptValid;
        }

        public Boolean IsUpdateRequired()
        {
            return _isUpdateRequired;
        }

        #endregion // Public Properties

        #region Public Methods

        private void CheckConnection()
        {
            // Stores the result of testing whether the script source can be reached.
            SetConnectionOk(Tools.IsLiveUpdateConnectionOk(_newWorkScriptSource));
        }

        public void CompareFiles()
        {
            // A null script means the constructor returned before the script was loaded.
            if (_liveUpdateScript == null)
                return;

            try
            {
                // Example of the counters: with three valid files, one of them out of date, and
                // one invalid file, FilesToUpdate ends at 1, FilesSucceeded at 3 and FilesFailed
                // at 1, because FilesSucceeded counts every valid file, whether or not it needs an
                // update.
                if (_liveUpdateScript.IsValid)
                {
                    // foreach object in the list
                    foreach (LiveUpdateObject liveUpdateObject in _liveUpdateScript.FileList)
                    {
                        // Make sure that the files in the xml file are valid
                        // if the script validate then the files are valid also
                        if (liveUpdateObject.IsValid)
                        {
                            // the target folder is encoded
                            liveUpdateObject.TargetFolder = Tools.ConvertCodeToPath(liveUpdateObject.TargetFolder);

                            // Check the file against the client
                            if (Tools.IsUpdateNeeded(liveUpdateObject))
                            {
                                liveUpdateObject.StatusCode = (int)Tools.ResultCode.NeedToBeUpdated;
                                liveUpdateObject.StatusMessage = StringTable.be(7046);
                                _liveUpdateScript.FilesToUpdate++;
                            }
                            else
                            {
                                // Zero marks a file that matches the client copy, and 2 marks an
                                // invalid entry.
                                liveUpdateObject.StatusCode = 0;
                                liveUpdateObject.StatusMessage = StringTable.be(7096);
                            }

                            _liveUpdateScript.FilesSucceeded++;
                        }
                        else
                        {
                            liveUpdateObject.StatusCode = 2;
                            liveUpdateObject.StatusMessage = StringTable.be(7136);
                            _liveUpdateScript.FilesFailed++;
                        }
                    }

                    // The comparison time is stamped only when the file loop finishes; the
                    // invalid-script branch leaves it unchanged.
                    _liveUpdateScript.LiveUpdateStatus = StringTable.be(7170);
                    _liveUpdateScript.ComparisonTime = DateTime.Now;
                }
                else
                {
                    _liveUpdateScript.LiveUpdateStatus = StringTable.be(7182);
                }

                // Results are written to the log script path whether or not the script was valid.
                _liveUpdateScript.UpdateScriptData(Tools.ParamLogScript);
            }
            catch (Exception exc)
            {
                // The exception message is added to the status text and saved in the same way; if
                // saving throws here as well, that exception leaves the method.
                _liveUpdateScript.LiveUpdateStatus = StringTable.be(7230) + exc.Message;
                _liveUpdateScript.ComparisonTime = DateTime.Now;
                _liveUpdateScript.UpdateScriptData(Tools.ParamLogScript);
            }
        }

        #endregion Public Methods
        
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only releases references, since there are no unmanaged resources; _disposed is set on
        /// every path, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // dispose managed resources
                    _liveUpdateScript = null;
                    _newWorkScriptSource = null;
                    _newWorkScriptLocation = null;
                    _isScriptValid = false;
                }
            }
            _disposed = true;
        }
        #endregion // IDisposable Members
    }
}
