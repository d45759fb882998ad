// Stand-in for Windows' service control manager (Mono's ServiceController throws
// NotImplementedException on Linux). A service counts as Running while the LiveUpdate service
// stand-in (stubs/LiveUpdateService) runs: it leaves a pid file that names a live process.
using System;
using System.Diagnostics;
using System.IO;
using DraraTix.Base;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController : System.ComponentModel.Component
    {
        public static string PidFile => Tools.GetCommonAppDataFolder() + "LiveUpdateService.pid";

        public ServiceController(string name)
        {
        }

        public ServiceControllerStatus Status
        {
            get
            {
                try
                {
                    int pid = int.Parse(File.ReadAllText(PidFile).Trim());
                    return Process.GetProcessById(pid).HasExited ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;
                }
                catch (Exception)
                {
                    return ServiceControllerStatus.Stopped;
                }
            }
        }
    }
}
