/*
 * Finds the machine's network connections that can serve as the shared (public) side of Windows
 * Internet Connection Sharing, and switches which connection is public while one connection,
 * picked by the guid given to the constructor, stays the private side. GetICSDeviceList is the
 * refresh step: besides returning the candidates, it fills the cached public and private
 * connections that EnableICS and GetPublicConnection read. EnableICS calls it before every change.
 * GetPublicConnection drops the public cache once sharing on it is found off, so the next refresh
 * can find the public side again. Each call creates its own NetSharingManagerClass, and only the
 * three cached fields carry state between calls.
 */
using System;
using NETCONLib;
using System.Windows.Forms;
using System.Collections;
using System.ServiceProcess;

namespace AWiCICS
{
    class ApiHelper
    {
        /// <summary>
        /// Connection currently known to be shared as public. GetICSDeviceList only fills it while
        /// it is null, so once set it stays until EnableICS replaces it or GetPublicConnection
        /// clears it.
        /// </summary>
        private INetConnection public_INetConnection;
        /// <summary>
        /// First enumerated connection whose Guid contains the constructor's guid. It is set once,
        /// is never cleared, and is the connection enabled as private.
        /// </summary>
        private INetConnection private_INetConnection;
        /// <summary>
        /// List item last applied through EnableICS. A null item passed later reuses it, and
        /// GetPublicConnection clears it together with the public cache.
        /// </summary>
        private ListViewItem public_item;
        /// <summary>
        /// Substring tested against each connection's Guid; it is upper-cased at each comparison,
        /// so a lower-case guid still matches an upper-case Guid string.
        /// </summary>
        private string _guid = "";

        public ApiHelper(string guid)
        {
            _guid = guid;
        }

        /// <summary>
        /// Returns the connected candidates, or null when enumeration throws; popupError decides
        /// whether that failure is also shown in a message box. A connection qualifies when its
        /// Guid does not contain the private guid, its device name contains neither Bluetooth nor
        /// 1394, it is connected, and its media type is LAN, PPPoE or bridge. For example, a
        /// connected wired LAN adapter qualifies, while the same adapter unplugged, or the private
        /// connection, does not.
        /// </summary>
        public ArrayList GetICSDeviceList(bool popupError)
        {
            ArrayList list = new ArrayList();
            NetSharingManagerClass NsManager = new NetSharingManagerClass();
            INetSharingEveryConnectionCollection SharingCollection = null;

            try
            {
                // Only the enumeration is guarded here; exceptions later in the loop propagate to
                // the caller.
                SharingCollection = NsManager.EnumEveryConnection;
            }
            catch (UnauthorizedAccessException)
            {
                if(popupError)
                    MessageBox.Show(Properties.Resources.strAccessDenyOnEnumEveryConnection, Properties.Resources._strErrTitle, MessageBoxButtons.OK);
                return null;
            }
            catch
            {
                if(popupError)
                    MessageBox.Show(Properties.Resources.strUnknowExceptionOnEnumEveryConnection, Properties.Resources._strErrTitle, MessageBoxButtons.OK);
                return null;
            }
            

            string bluetoothStrFilter = "Bluetooth";
            string ieee1394StrFilter = "1394";
            
            if (SharingCollection != null)
            {
                foreach (INetConnection INetConnection in SharingCollection)
                {
                    INetConnectionProps INetConnectionProps = NsManager.get_NetConnectionProps(INetConnection);
                    if ((!INetConnectionProps.Guid.Contains(_guid.ToUpper()))
                        && (!INetConnectionProps.DeviceName.Contains(bluetoothStrFilter))
                        && (!INetConnectionProps.DeviceName.Contains(ieee1394StrFilter))
                        && (INetConnectionProps.Status == tagNETCON_STATUS.NCS_CONNECTED))
                    {
                        if ((INetConnectionProps.MediaType == tagNETCON_MEDIATYPE.NCM_LAN) ||
                            (INetConnectionProps.MediaType == tagNETCON_MEDIATYPE.NCM_PPPOE) ||
                            (INetConnectionProps.MediaType == tagNETCON_MEDIATYPE.NCM_BRIDGE))
                        {
                            // Every qualifying connection is listed, whether or not it is shared.
                            list.Add(INetConnection);
                            // The public cache is only discovered here, never overwritten, and
                            // only while the SharedAccess service reports Running. The service is
                            // queried for each qualifying connection until the cache is set.
                            if ((public_INetConnection == null) &&
                                (GetICSState() == ServiceControllerStatus.Running))
                            {
                                INetSharingConfiguration INetSharingConfiguration =
                                    NsManager.get_INetSharingConfigurationForINetConnection(INetConnection);
                                if (INetSharingConfiguration.SharingEnabled &&
                                    INetSharingConfiguration.SharingConnectionType == tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC)
                                {
                                    public_INetConnection = INetConnection;
                                }
                            }
                        }
                    }

                    // The private match is tested apart from the candidate filter, so the private
                    // connection is recorded whatever its status or media type.
                    if (INetConnectionProps.Guid.Contains(_guid.ToUpper()))
                    {
                        if (private_INetConnection == null)
                        {
                            private_INetConnection = INetConnection;
                        }
                    }

                }
            }
            return list;
        }

        /// <summary>
        /// Turns sharing off on every connection that has it, not just the two cached ones. Any
        /// exception ends the loop where it happened and is swallowed, so connections after that
        /// point keep their sharing; the cached fields are not reset.
        /// </summary>
        public void DisableICS()
        {
            try
            {
                NetSharingManagerClass NsManager = new NetSharingManagerClass();

                INetSharingEveryConnectionCollection SharingCollection = NsManager.EnumEveryConnection;

                foreach (INetConnection INetConnection in SharingCollection)
                {
                    INetSharingConfiguration INetSharingConfiguration =
                        NsManager.get_INetSharingConfigurationForINetConnection(INetConnection);
                    if (INetSharingConfiguration.SharingEnabled)
                    {
                        INetSharingConfiguration.DisableSharing();
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                
            }
            catch
            {

            }
        }
        /// <summary>
        /// item selects the new public side. When item is null, the last applied item is used. If
        /// there is none, sharing is only re-asserted on the current pair. In every branch the
        /// public side is enabled before the private side. If a step fails, all sharing is turned
        /// off again, so none is left half-configured, and an error is shown.
        /// </summary>
        public void EnableICS(ListViewItem item)
        {
            try
            {
                // Refreshes the cached connections before deciding. A null list (enumeration
                // failed) changes nothing.
                ArrayList arrayList = GetICSDeviceList(false);
                NetSharingManagerClass NsManager = new NetSharingManagerClass();

                // With no candidates nothing is changed, even when a public connection is cached.
                if (arrayList != null && arrayList.Count > 0)
                {
                    // No public side known yet: the first candidate in enumeration order becomes
                    // public, whatever item was passed.
                    if (public_INetConnection == null)
                    {
                        INetSharingConfiguration INetSharingConfiguration =
                            NsManager.get_INetSharingConfigurationForINetConnection((INetConnection)arrayList[0]);
                        if (!INetSharingConfiguration.SharingEnabled)
                        {
                            INetSharingConfiguration.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC);
                        }

                        // The cache is set only after sharing was enabled, so a throw above leaves
                        // it null.
                        public_INetConnection = (INetConnection)arrayList[0];

                        INetSharingConfiguration =
                            NsManager.get_INetSharingConfigurationForINetConnection(private_INetConnection);
                        if (!INetSharingConfiguration.SharingEnabled)
                        {
                            INetSharingConfiguration.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PRIVATE);
                        }
                    }
                    else
                    {
                        // A null item falls back to the last applied one. i ends equal to Count
                        // when there is no item or no candidate has that name, which selects the
                        // re-assert branch below.
                        int i = 0;
                        if (item == null)
                            item = public_item;

                        if (item != null)
                        {
                            for (i = 0; i < arrayList.Count; i++)
                            {
                                INetConnectionProps INetConnectionProps = NsManager.get_NetConnectionProps((INetConnection)arrayList[i]);
                                // The item text is the connection name (the Name column).
                                if (INetConnectionProps.Name == item.Text)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            i = arrayList.Count;
                        }
                        // Found: the public role moves. Example: with candidates [A, B], A public
                        // and an item named B, sharing on A is disabled, B is enabled as public,
                        // then the private connection is enabled if needed. Picking the current
                        // public connection again disables and re-enables it.
                        if (i < arrayList.Count)
                        {
                            public_item = item;

                            INetSharingConfiguration INetSharingConfiguration =
                                NsManager.get_INetSharingConfigurationForINetConnection(public_INetConnection);
                            // The old public side is released before the new one is enabled, so
                            // two connections are never asked to be public at once.
                            if (INetSharingConfiguration.SharingEnabled)
                            {
                                INetSharingConfiguration.DisableSharing();
                            }

                            INetSharingConfiguration =
                                NsManager.get_INetSharingConfigurationForINetConnection((INetConnection)arrayList[i]);
                            if (!INetSharingConfiguration.SharingEnabled)
                            {
                                INetSharingConfiguration.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC);
                            }

                            public_INetConnection = (INetConnection)arrayList[i];

                            INetSharingConfiguration =
                                NsManager.get_INetSharingConfigurationForINetConnection(private_INetConnection);
                            if (!INetSharingConfiguration.SharingEnabled)
                            {
                                INetSharingConfiguration.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PRIVATE);
                            }
                        }
                        else
                        {
                            // Not found: nothing moves. The cached public and private connections
                            // are re-enabled wherever sharing was turned off.
                            INetSharingConfiguration INetSharingConfiguration =
                                NsManager.get_INetSharingConfigurationForINetConnection(public_INetConnection);
                            if (!INetSharingConfiguration.SharingEnabled)
                            {
                                INetSharingConfiguration.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PUBLIC);
                            }

                            INetSharingConfiguration =
                                NsManager.get_INetSharingConfigurationForINetConnection(private_INetConnection);
                            if (!INetSharingConfiguration.SharingEnabled)
                            {
                                INetSharingConfiguration.EnableSharing(tagSHARINGCONNECTIONTYPE.ICSSHARINGTYPE_PRIVATE);
                            }
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                DisableICS();
                MessageBox.Show(Properties.Resources.strUnknowExceptionOnEnumEveryConnection, Properties.Resources._strErrTitle, MessageBoxButtons.OK);
            }
            catch
            {
                DisableICS();
                MessageBox.Show(Properties.Resources.strUnknowExceptionOnEnumEveryConnection, Properties.Resources._strErrTitle, MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Returns the cached public connection only while sharing is still enabled on it.
        /// Otherwise both caches are cleared and null is returned, which lets the next
        /// GetICSDeviceList rediscover the public side.
        /// </summary>
        public INetConnection GetPublicConnection()
        {
            NetSharingManagerClass NsManager = new NetSharingManagerClass();

            if (public_INetConnection != null)
            {
                INetSharingConfiguration INetSharingConfiguration =
                    NsManager.get_INetSharingConfigurationForINetConnection(public_INetConnection);
                if (!INetSharingConfiguration.SharingEnabled)
                {
                    public_INetConnection = null;
                    public_item = null;
                }
            }
            return public_INetConnection;
        }
        /// <summary>
        /// SharedAccess is the Windows service behind connection sharing. A new controller is
        /// opened and closed on each call, so the status is read fresh every time.
        /// </summary>
        public ServiceControllerStatus GetICSState()
        {
            using (ServiceController MyService = new ServiceController("SharedAccess"))
            {
                return MyService.Status;
            }
        }
    }
}
