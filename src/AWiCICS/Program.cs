/*
 * Starts the program from two arguments, a guid and a command. "open" shows the sharing form for
 * that guid, and "disable" turns sharing off on every connection without a window. Any other
 * argument count opens the form with an empty guid before visual styles are enabled, and an
 * unrecognised command does nothing.
 */
using System;
using System.Windows.Forms;
using NETCONLib;

namespace AWiCICS
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args == null || args.Length != 2)
            {
                Application.Run(new FrmAPICS(""));
                return;
            }
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args[1] == "open")
            {
                Application.Run(new FrmAPICS(args[0]));
            }
            if (args[1] == "disable")
            {
                DisableICS();
            }
        }


        /// <summary>
        /// Same loop as ApiHelper.DisableICS, usable without creating a form. Exceptions are
        /// swallowed and end the loop.
        /// </summary>
        private static void DisableICS()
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
            catch (System.UnauthorizedAccessException)
            {
                
            }
            catch
            {

            }
        }
    }
}
