// Stand-in for the product's LiveUpdate Windows service (not part of this code): it installs what
// the update wizard hands over. It leaves a pid file (see the ServiceController stand-in), watches
// Tools.LuServiceScriptFolder for service scripts whose WorkStatus is "Open", copies each Copy
// entry's SourceFile to its TargetFile, checks the copy's checksum, and writes the script with the
// result to its LogScript, with WorkStatus StringTable.be(1544). It logs to LiveUpdate.Service.log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using DraraTix.Base;
using LiteralLookup;

namespace LiveUpdateService
{
    internal static class Program
    {
        private static readonly string LogFile =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\LiveUpdate.Service.log";

        private static void Main()
        {
            string scriptFolder = Tools.LuServiceScriptFolder;
            File.WriteAllText(ServiceController.PidFile, Process.GetCurrentProcess().Id.ToString());
            Log($"Service started, watching {scriptFolder}");
            var seen = new Dictionary<string, DateTime>();
            while (true)
            {
                foreach (string path in Directory.GetFiles(scriptFolder))
                {
                    DateTime written = File.GetLastWriteTimeUtc(path);
                    DateTime known;
                    if (seen.TryGetValue(path, out known) && known == written)
                        continue;
                    seen[path] = written;
                    var script = new ServiceScript(path);
                    if (script.IsValid && script.WorkStatus == "Open")
                        Run(script, path);
                }
                Thread.Sleep(500);
            }
        }

        private static void Run(ServiceScript script, string path)
        {
            Log($"Script {path} of {script.ProjectName}: {script.FileList.Count} entries");
            foreach (ServiceObject entry in script.FileList)
            {
                if (entry.Action != "Copy")
                    continue;
                try
                {
                    Tools.CreateDirectoryIfMissing(entry.TargetFile);
                    File.Copy(entry.SourceFile, entry.TargetFile, true);
                    bool intact = string.IsNullOrEmpty(entry.Checksum) ||
                                  Tools.CalculateChecksumFromFile(entry.TargetFile) == entry.Checksum;
                    entry.StatusCode = (int)(intact ? Tools.ResultCode.Success : Tools.ResultCode.WrongChecksum);
                    entry.StatusMessage = intact ? "Copied" : "Wrong checksum";
                }
                catch (Exception e)
                {
                    entry.StatusCode = (int)Tools.ResultCode.InputOutputException;
                    entry.StatusMessage = e.Message;
                }
                entry.AttemptsCount++;
                entry.CurrentState = "Done";
                if (entry.StatusCode == (int)Tools.ResultCode.Success)
                    script.FilesSucceeded++;
                else
                    script.FilesFailed++;
                Log($"Copy {entry.SourceFile} -> {entry.TargetFile}: {entry.StatusMessage}");
            }
            script.WorkStatus = StringTable.be(1544);
            script.CompletionTime = DateTime.Now;
            script.UpdateScriptData(script.LogScript);
            File.Delete(path);
            Log($"Result written to {script.LogScript}: {script.FilesSucceeded} succeeded, {script.FilesFailed} failed");
        }

        private static void Log(string message)
        {
            File.AppendAllText(LogFile, DateTime.Now + " " + message + Environment.NewLine);
            Console.WriteLine(message);
        }
    }
}
