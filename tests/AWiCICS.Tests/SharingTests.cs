/*
 * Runs the program's entry point, window and helper class against a netcon.txt state file that
 * each test writes afresh, then reads that file back to see which connections ended up shared and
 * how. WriteState lays down one service line and seven connection lines, and Sharing returns the
 * last field of one connection's line. RunMain invokes Main by reflection and hooks
 * Application.Idle, so that assertions run inside the window's message loop. BoxTitle uses the
 * same hook to catch a message box and close it. The tests run one at a time because they all
 * share the one file in the current directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using AWiCICS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AWiCICS.Tests
{
    /// <summary>
    /// Runs the program's own classes on a netcon.txt state file that each test writes into the
    /// current directory, the test output folder, where AWiCCust.dll lies too.
    /// </summary>
    public class SharingTests
    {
        /// <summary>
        /// These GUIDs differ only in their last characters, so a StartsWith match on a full GUID
        /// selects exactly one line.
        /// </summary>
        const string Adapter = "{00000000-0000-0000-0000-0000000000AD}";
        const string Lan1 = "{00000000-0000-0000-0000-000000000001}";
        const string Lan2 = "{00000000-0000-0000-0000-000000000002}";

        public SharingTests()
        {
            // netcon.txt is opened by a relative path, so the working directory must be the output
            // folder before each test.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        static void WriteState(string service, string lan1Sharing, string lan2Sharing)
        {
            // The service text must parse as a ServiceControllerStatus name. Lan2 is named "LAN",
            // which is a substring of "LAN 1", so name matching can be told apart from GUID
            // matching.
            File.WriteAllLines("netcon.txt", new[]
            {
                "service | SharedAccess | " + service,
                Adapter + " | Wireless | Wireless Adapter | connected | lan | none",
                Lan1 + " | LAN 1 | Ethernet 1 | connected | lan | " + lan1Sharing,
                Lan2 + " | LAN | Ethernet 2 | connected | lan | " + lan2Sharing,
                "{00000000-0000-0000-0000-000000000003} | BT | Bluetooth Device | connected | lan | none",
                "{00000000-0000-0000-0000-000000000004} | FW | 1394 Net Adapter | connected | lan | none",
                "{00000000-0000-0000-0000-000000000005} | LAN 3 | Ethernet 3 | disconnected | lan | none",
                "{00000000-0000-0000-0000-000000000006} | Dial-up | Modem | connected | phone | none",
            });
        }

        static string Sharing(string guid)
        {
            // For example, after WriteState("Running", "public", "none") this returns "public" for
            // Lan1.
            return File.ReadAllLines("netcon.txt").First(l => l.StartsWith(guid)).Split('|').Last().Trim();
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // The search includes nested controls. Indexing [0] throws when no control has that
            // name.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Runs action and returns the title of the message box it showed, which is closed, or null.
        /// </summary>
        static string BoxTitle(Action action)
        {
            string title = null;
            EventHandler close = null;
            close = delegate
            {
                // Any open form other than the main window is taken to be the box. If there is
                // none yet, the handler stays hooked and tries again on the next idle.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is FrmAPICS));
                if (box == null)
                    return;
                // The handler is unhooked first, so it handles a single box.
                Application.Idle -= close;
                title = box.Text;
                box.Close();
            };
            Application.Idle += close;
            // While a modal box is shown, action blocks and the modal loop raises Idle, which lets
            // the handler close the box.
            action();
            // This removes the handler when no box appeared, so it cannot close a later window.
            Application.Idle -= close;
            return title;
        }

        /// <summary>
        /// Calls Program.Main; when it opens the window, onOpen runs on it once it is shown and
        /// loaded, and the window is closed after.
        /// </summary>
        static void RunMain(string[] args, Action<FrmAPICS> onOpen)
        {
            ExceptionDispatchInfo failure = null;
            EventHandler idle = null;
            idle = delegate
            {
                // Main's message loop raises Idle once the window is up, so removing the handler
                // here makes onOpen run once.
                Application.Idle -= idle;
                FrmAPICS form = (FrmAPICS)Application.OpenForms[0];
                try { onOpen(form); }
                catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
                form.Close();
            };
            // With a null onOpen nothing is hooked, so Main is expected to return without a
            // window, as in the close and disable modes.
            if (onOpen != null)
                Application.Idle += idle;
            // Main is private and static, and its single string[] parameter is passed wrapped in
            // an object array.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            if (failure != null)
                failure.Throw();
        }

        [Fact]
        public void OpenListsCandidatesAndSharesTheFirstAsPublic()
        {
            WriteState("Running", "none", "none");
            RunMain(new[] { Adapter, "open" }, form =>
            {
                ListView list = Find<ListView>(form, "listView1");
                // Of the seven connection lines, only "LAN 1" and "LAN" are expected as
                // candidates, in file order.
                Assert.Equal(new[] { "LAN 1", "LAN" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("Ethernet 2", list.Items[1].SubItems[1].Text);
                Assert.Equal("public", Sharing(Lan1));
                Assert.Equal("private", Sharing(Adapter));
                Assert.Equal("none", Sharing(Lan2));

                // After the share, the text box is expected to show the device of the public
                // connection, Lan1.
                form.UpdateNetworkList();
                Assert.Equal("Ethernet 1", Find<TextBox>(form, "textConnection").Text);
            });

            // With no connection for the adapter, the public share just made is undone and an error shown.
            WriteState("Running", "none", "none");
            // The FF GUID matches no line, so the adapter has no connection.
            Assert.Equal("Error", BoxTitle(() => new ApiHelper("{00000000-0000-0000-0000-0000000000FF}").EnableICS(null)));
            Assert.DoesNotContain(File.ReadAllLines("netcon.txt"), l => l.EndsWith("public") || l.EndsWith("private"));
        }

        [Fact]
        public void ApplyMovesThePublicShareUnlessTheServiceIsStopping()
        {
            WriteState("StopPending", "none", "none");
            RunMain(new[] { Adapter, "open" }, form =>
            {
                Button apply = Find<Button>(form, "btnAPICSApply");
                // Selecting "LAN", the second item, is what enables Apply.
                Find<ListView>(form, "listView1").Items[1].Selected = true;
                Assert.True(apply.Enabled);

                // While the service is StopPending, Apply is expected to warn and leave both LAN
                // shares unchanged.
                Assert.Equal("Warning", BoxTitle(apply.PerformClick));
                Assert.Equal("public", Sharing(Lan1));
                Assert.Equal("none", Sharing(Lan2));

                // "LAN 1", listed first, contains the selected name "LAN".
                WriteState("Running", "public", "none");
                apply.PerformClick();
                Assert.Equal("none", Sharing(Lan1));
                Assert.Equal("public", Sharing(Lan2));
                Assert.Equal("private", Sharing(Adapter));
                // Once the share has moved to the selection, Apply is disabled again.
                Assert.False(apply.Enabled);
            });
        }

        [Fact]
        public void DisableTurnsAllSharingOffAndAnUnknownModeDoesNothing()
        {
            WriteState("Running", "public", "private");

            // "close" is expected to change nothing, so Lan1 stays public.
            RunMain(new[] { Adapter, "close" }, null);
            Assert.Equal("public", Sharing(Lan1));

            RunMain(new[] { Adapter, "disable" }, null);
            Assert.DoesNotContain(File.ReadAllLines("netcon.txt"), l => l.EndsWith("public") || l.EndsWith("private"));
        }

        [Fact]
        public void NoArgumentsOpensTheWindowForAnEmptyGuid()
        {
            WriteState("Running", "none", "none");
            RunMain(new string[0], form =>
            {
                ListView list = Find<ListView>(form, "listView1");
                // The columns are set up even for an empty GUID, and no candidates are listed.
                Assert.Equal(new[] { "Name", "Device Name" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Empty(list.Items);
                Assert.True(Find<TextBox>(form, "textConnection").ReadOnly);
            });
        }

        [Fact]
        public void CustomerLibraryBesideTheProgramBrandsIt()
        {
            Assert.Equal(CustomerRes.CustomerResource.ICSCName(), DCAppLib.CustomizeLib.ICSName("Internet Connection Sharing"));
        }

        [Fact]
        public void MissingStateFileGivesAnEmptyList()
        {
            // With no state file, the helper is expected to return null and the window to open
            // with an empty list, not to throw.
            File.Delete("netcon.txt");
            Assert.Null(new ApiHelper(Adapter).GetICSDeviceList(false));
            using (FrmAPICS form = new FrmAPICS(Adapter))
                Assert.Empty(Find<ListView>(form, "listView1").Items);
        }

        [Fact]
        public void ExistingPublicShareIsAdoptedOnlyWhileTheServiceRuns()
        {
            // With the service running, Lan2's existing public share is adopted, so Lan1 is left
            // unshared.
            WriteState("Running", "none", "public");
            new ApiHelper(Adapter).EnableICS(null);
            Assert.Equal("none", Sharing(Lan1));

            // With the service stopped, the existing share is ignored and Lan1 is shared instead.
            WriteState("Stopped", "none", "public");
            new ApiHelper(Adapter).EnableICS(null);
            Assert.Equal("public", Sharing(Lan1));
        }

        [Fact]
        public void PublicShareTurnedOffElsewhereIsDroppedAndPickedAfresh()
        {
            WriteState("Running", "none", "none");
            ApiHelper api = new ApiHelper(Adapter);
            api.EnableICS(null);
            api.EnableICS(new ListViewItem("LAN"));
            Assert.NotNull(api.GetPublicConnection());

            // Rewriting the file clears the share behind the helper's back. GetPublicConnection
            // must then notice this, and the next EnableICS picks Lan1 again.
            WriteState("Running", "none", "none");
            Assert.Null(api.GetPublicConnection());
            api.EnableICS(null);
            Assert.Equal("public", Sharing(Lan1));
            Assert.Equal("none", Sharing(Lan2));
        }
    }
}
