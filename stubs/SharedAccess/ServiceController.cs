// Stand-in for the status of a Windows service (System.ServiceProcess.ServiceController), which
// Mono does not implement off Windows. A service's status is read from the state file netcon.txt
// in the current directory, from a line such as
//   service | SharedAccess | Running
// A service that the file does not name is Stopped.
using System;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : System.ComponentModel.Component
    {
        private readonly string _serviceName;

        public ServiceController(string name)
        {
            _serviceName = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (File.Exists("netcon.txt"))
                {
                    foreach (string line in File.ReadAllLines("netcon.txt"))
                    {
                        string[] fields = line.Split('|');
                        if (fields.Length == 3 && fields[0].Trim() == "service" && fields[1].Trim() == _serviceName)
                            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), fields[2].Trim());
                    }
                }
                return ServiceControllerStatus.Stopped;
            }
        }
    }
}
