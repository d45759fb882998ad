/*
 * Test helpers for the live-update tests. FolderServer serves the files of one folder over
 * loopback HTTP on a background thread until it is disposed. Support makes unique temp folders,
 * builds LiveUpdateObject entries from File XML (optionally taking size and checksum from a local
 * file), writes scripts through LiveUpdateScript itself, and reads non-public fields by
 * reflection.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using DraraTix.Base;

namespace LiveUpdate.Tests
{
    /// <summary>A small HTTP server on 127.0.0.1 that serves the files of one folder.</summary>
    internal sealed class FolderServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public FolderServer(string folder, string prefix = null)
        {
            Folder = folder;
            // A prefix given by the caller must end with '/', as HttpListener requires; otherwise
            // a loopback prefix on a free port is built.
            Prefix = prefix ?? $"http://127.0.0.1:{FreePort()}/";
            listener.Prefixes.Add(Prefix);
            listener.Start();
            // The thread is a background thread so it cannot keep the test process alive; its loop
            // ends when Dispose closes the listener and GetContext throws.
            new Thread(() => Serve(folder)) { IsBackground = true }.Start();
        }

        public string Folder { get; }
        public string Prefix { get; }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port, which is read and released so
            // HttpListener can claim it.
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        private void Serve(string folder)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                // For example, a request for "/sub/a.txt" maps to folder plus "sub/a.txt". An
                // existing directory gets an empty 200 reply, and anything else gets 404.
                string path = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(path))
                {
                    byte[] data = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else if (!Directory.Exists(path))
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    internal static class Support
    {
        public static string NewFolder()
        {
            // The trailing '/' lets callers append file names directly.
            string folder = Path.Combine(Path.GetTempPath(), "lutest-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static LiveUpdateObject Entry(string serverName, string targetFolder, string criteria, string source = null)
        {
            var entry = new LiveUpdateObject();
            entry.ToData(new XElement("File",
                new XElement("ServerFilename", serverName),
                new XElement("TargetFolder", targetFolder),
                new XElement("OriginalFilename", serverName.TrimStart('/')),
                new XElement("ComparisonCriteria", criteria)));
            if (source != null)
            {
                // Server size and checksum are copied from the local values, so the entry
                // describes the source file on both sides.
                entry.Size = new FileInfo(source).Length;
                entry.ServerFileSize = entry.Size;
                entry.Checksum = Tools.CalculateChecksumFromFile(source);
                entry.ServerFileChecksum = entry.Checksum;
            }
            return entry;
        }

        /// <summary>Writes an update script for the given entries with the script classes themselves.</summary>
        public static void WriteScript(string path, string downloadUrl, string status, params LiveUpdateObject[] entries)
        {
            // The script is built under path plus ".none", and UpdateScriptData then writes it to
            // path.
            var script = new LiveUpdateScript(path + ".none", string.Empty, Tools.ResultCode.None)
            {
                ProjectName = "TestProject",
                ProductCode = "TP-1",
                DownloadUrl = downloadUrl,
                LiveUpdateStatus = status
            };
            script.FileList.AddRange(entries);
            script.UpdateScriptData(path);
        }

        public static T Field<T>(object owner, string name)
        {
            // The lookup finds only non-public instance fields declared on the runtime type. A
            // missing name makes GetField return null, so GetValue throws, and a wrong T throws on
            // the cast.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
