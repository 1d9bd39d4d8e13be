/*
 * Lists the candidate public connections from ApiHelper, shows the device name of the connection
 * currently shared as public, and lets the user move the public role with the apply button. On
 * load it asks ApiHelper to re-apply sharing, and a timer then rebuilds the list every five
 * seconds. The item text is the connection Name, which ApiHelper matches on when switching.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using NETCONLib;

namespace AWiCICS
{
    public partial class FrmAPICS : Form
    {
        private ApiHelper Api;
        
        public FrmAPICS(string guid)
        {
            Api = new ApiHelper(guid);
            // Api is created first, and InitializeComponent must run before UpdateNetworkList
            // because the list view it fills is created there.
            InitializeComponent();
            UpdateNetworkList();
        }

        /// <summary>
        /// Rebuilds every row from a fresh GetICSDeviceList, so any selection is lost on each
        /// refresh. The text box shows the public device name only while that connection is
        /// connected; otherwise it is blanked.
        /// </summary>
        public void UpdateNetworkList()
        {
            ArrayList arrayList = Api.GetICSDeviceList(false);
            NetSharingManagerClass NsManager = new NetSharingManagerClass();

            listView1.Items.Clear();

            if (arrayList != null)
            {
                for (int i = 0; i < arrayList.Count; i++)
                {
                    INetConnectionProps INetConnectionProps = NsManager.get_NetConnectionProps((INetConnection)arrayList[i]);
                    AddOneDevice(INetConnectionProps, i);
                }
            }

            INetConnection internet = Api.GetPublicConnection();

            if (internet != null)
            {
                INetConnectionProps INetConnectionProps = NsManager.get_NetConnectionProps(internet);
                if (INetConnectionProps.Status == tagNETCON_STATUS.NCS_CONNECTED)
                {
                    textConnection.Text = INetConnectionProps.DeviceName;
                }
                else
                {
                    textConnection.Text = "";
                }
            }
            else
            {
                textConnection.Text = "";
            }
        }

        private void AddOneDevice(INetConnectionProps m_INetConnectionProps, int index)
        {
            String[] itemStringArray = new String[2];
            
            itemStringArray[0] = m_INetConnectionProps.Name;
            itemStringArray[1] = m_INetConnectionProps.DeviceName;
            
            // The second argument is the image index; Tag keeps the connection properties for the
            // row.
            ListViewItem listViewItem = new ListViewItem(itemStringArray, index);
            listViewItem.Tag = m_INetConnectionProps;
            
            listView1.Items.Add(listViewItem);
        }

        private void listViewDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetControlsButton();
        }
        /// <summary>
        /// Returns the first selected row, or null when nothing is selected.
        /// </summary>
        private ListViewItem GetCurrentSelectedItem()
        {
            ListView.SelectedListViewItemCollection SelectedItems = listView1.SelectedItems;
            foreach (ListViewItem listViewItem in SelectedItems)
            {
                return listViewItem;
            }
            return null;
        }

        /// <summary>
        /// With no public connection, any selection enables the button. When the selected row is
        /// the current public connection, Enabled is left as it was rather than set.
        /// </summary>
        private void SetControlsButton()
        {
            ListViewItem listViewItem = GetCurrentSelectedItem();
            if (listViewItem == null || listView1.SelectedItems.Count == 0)
            {
                btnAPICSApply.Enabled = false;
            }
            else
            {
                INetConnection internet = Api.GetPublicConnection();
                if (internet == null)
                {
                    btnAPICSApply.Enabled = true;
                }
                else
                {
                    NetSharingManagerClass NsManager = new NetSharingManagerClass();

                    INetConnectionProps INetConnectionProps = NsManager.get_NetConnectionProps(internet);
                    if (listViewItem.Text != INetConnectionProps.Name)
                    {
                        btnAPICSApply.Enabled = true;
                    }
                }
            }
        }


        private void btnAPICSApply_Click(object sender, EventArgs e)
        {
            ListViewItem item = GetCurrentSelectedItem();
            
            // While the SharedAccess service is stopping, switching is refused with a warning. The
            // button is disabled before EnableICS and is enabled again only by a later selection
            // change.
            if (Api.GetICSState() == ServiceControllerStatus.StopPending)
            {
                MessageBox.Show(Properties.Resources._strWarnOnApSwitch4, Properties.Resources._strWarnTitle);
                return;
            }
            btnAPICSApply.Enabled = false;
            Api.EnableICS(item);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateNetworkList();
        }

        private void FrmAPICS_Load(object sender, EventArgs e)
        {
            this.Icon = DCAppLib.CustomizeLib.GetIcon(this.Icon);
            this.Text = DCAppLib.CustomizeLib.ICSName(this.Text);

            timer1.Enabled = true;
            timer1.Start();
            // 5000 ms: each tick, five seconds apart, calls UpdateNetworkList.
            timer1.Interval = 5000;
            // A null item re-applies the last applied pair, or makes the first candidate public
            // when none is cached.
            Api.EnableICS(null);
        }

        private void FrmAPICS_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
        }
    }
}
