// Stand-in for Windows' connection-sharing manager (the NETCONLib COM interop), which does not
// exist off Windows. The machine's connections and their sharing state live in the plain text
// file netcon.txt in the current directory, one connection a line:
//   {GUID} | name | device name | connected or disconnected | lan, pppoe, bridge or phone | none, public or private
// Every read goes to the file, and every change is written to it at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace NETCONLib
{
    public enum tagNETCON_STATUS { NCS_DISCONNECTED, NCS_CONNECTED }

    public enum tagNETCON_MEDIATYPE { NCM_LAN, NCM_PPPOE, NCM_BRIDGE, NCM_PHONE }

    public enum tagSHARINGCONNECTIONTYPE { ICSSHARINGTYPE_PUBLIC, ICSSHARINGTYPE_PRIVATE }

    public interface INetConnection { }

    public interface INetConnectionProps
    {
        string Guid { get; }
        string Name { get; }
        string DeviceName { get; }
        tagNETCON_STATUS Status { get; }
        tagNETCON_MEDIATYPE MediaType { get; }
    }

    public interface INetSharingConfiguration
    {
        bool SharingEnabled { get; }
        tagSHARINGCONNECTIONTYPE SharingConnectionType { get; }
        void EnableSharing(tagSHARINGCONNECTIONTYPE type);
        void DisableSharing();
    }

    public interface INetSharingEveryConnectionCollection : IEnumerable { }

    public class NetSharingManagerClass
    {
        /// <summary>
        /// Reads the state file afresh; throws when it is missing.
        /// </summary>
        public INetSharingEveryConnectionCollection EnumEveryConnection
        {
            get
            {
                ConnectionCollection connections = new ConnectionCollection();
                foreach (string line in File.ReadAllLines(NetConnection.StateFile))
                {
                    if (line.StartsWith("{"))
                        connections.Add(new NetConnection(line.Split('|')[0].Trim()));
                }
                return connections;
            }
        }

        public INetConnectionProps get_NetConnectionProps(INetConnection connection)
        {
            return (NetConnection)connection;
        }

        public INetSharingConfiguration get_INetSharingConfigurationForINetConnection(INetConnection connection)
        {
            return (NetConnection)connection;
        }
    }

    class ConnectionCollection : List<INetConnection>, INetSharingEveryConnectionCollection { }

    /// <summary>
    /// One connection, known by its GUID; its fields are looked up in the state file on each read.
    /// </summary>
    class NetConnection : INetConnection, INetConnectionProps, INetSharingConfiguration
    {
        public const string StateFile = "netcon.txt";
        private readonly string _guid;

        public NetConnection(string guid)
        {
            _guid = guid;
        }

        public string Guid { get { return _guid; } }
        public string Name { get { return Field(1); } }
        public string DeviceName { get { return Field(2); } }
        public tagNETCON_STATUS Status { get { return (tagNETCON_STATUS)Enum.Parse(typeof(tagNETCON_STATUS), "NCS_" + Field(3), true); } }
        public tagNETCON_MEDIATYPE MediaType { get { return (tagNETCON_MEDIATYPE)Enum.Parse(typeof(tagNETCON_MEDIATYPE), "NCM_" + Field(4), true); } }
        public bool SharingEnabled { get { return Field(5) != "none"; } }
        public tagSHARINGCONNECTIONTYPE SharingConnectionType
        {
            get { return Field(5) == "public" ? tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC : tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PRIVATE; }
        }

        public void EnableSharing(tagSHARINGCONNECTIONTYPE type)
        {
            WriteSharing(type == tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC ? "public" : "private");
        }

        public void DisableSharing()
        {
            WriteSharing("none");
        }

        private string Field(int index)
        {
            foreach (string line in File.ReadAllLines(StateFile))
            {
                string[] fields = line.Split('|');
                if (fields[0].Trim() == _guid)
                    return fields[index].Trim();
            }
            throw new InvalidOperationException("The connection " + _guid + " is gone.");
        }

        private void WriteSharing(string sharing)
        {
            string[] lines = File.ReadAllLines(StateFile);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('|');
                if (fields[0].Trim() == _guid)
                {
                    fields[5] = " " + sharing;
                    lines[i] = string.Join("|", fields);
                }
            }
            File.WriteAllLines(StateFile, lines);
        }
    }
}
