/*
 * Supplies branding that an optional customer library beside the program can override: a logo, an
 * icon and several name and text strings. Each public getter first calls CheckInit, which reads
 * the overrides once per process. It then returns the override when one was loaded, or the
 * caller's own default when it was not. The fields start null or empty, so with no customer
 * library every getter hands back its argument.
 */
using System;
using System.Drawing;

namespace DCAppLib
{
    public class CustomizeLib
    {
        /// <summary>
        /// Override fields: null or empty means not customized. They are written only by
        /// GetCustomRes.
        /// </summary>
        private static Bitmap _CompanyLogo = null;
        private static Icon _CompanyIcon = null;
        private static bool _inited = false;
        private static string _companyNameLong = "";
        private static string _companyNameShort = "";
        private static string _copyRight = "";
        private static string _AWiCName = "";
        private static string _AWiCMgrName = "";
        private static string _ICSName = "";
        private static string _AboutBoxTitle = "";
        private static string _GenericProductName = "";
        private static string _custAWiCName = "";
        private static string _custAWiCMgrName = "";
        private static string _custAWiCICSName = "";
        private static string _custS64CPAName = "";


        /// <summary>
        /// Example: with no customer library, GetLogo(myLogo) returns myLogo unchanged; with one
        /// that supplies a logo, that logo is returned on every call.
        /// </summary>
        public static Image GetLogo(Image myLogo)
        {
            CheckInit();
            if (_CompanyLogo != null)
                return _CompanyLogo;
            else
                return myLogo;
        }
        /// <summary>
        /// Same pattern for the window icon; FrmAPICS passes its own icon as the default.
        /// </summary>
        public static Icon GetIcon(Icon myIcon)
        {
            CheckInit();
            if (_CompanyIcon != null)
                return _CompanyIcon;
            else
                return myIcon;
        }
        /// <summary>
        /// Like every string getter here, an empty override counts as not set, so the library
        /// cannot force an empty name.
        /// </summary>
        public static string CompanyNameLong(string def)
        {
            CheckInit();
            if (_companyNameLong != "")
                return _companyNameLong;
            else
                return def;
        }
        public static string CompanyNameShort(string def)
        {
            CheckInit();
            if (_companyNameShort != "")
                return _companyNameShort;
            else
                return def;
        }
        public static string CopyRight(string def)
        {
            CheckInit();
            if (_copyRight != "")
                return _copyRight;
            else
                return def;
        }
        public static string AWiCName(string def)
        {
            CheckInit();
            if (_AWiCName != "")
                return _AWiCName;
            else
                return def;
        }
        public static string AWiCMgrName(string def)
        {
            CheckInit();
            if (_AWiCMgrName != "")
                return _AWiCMgrName;
            else
                return def;
        }
        /// <summary>
        /// FrmAPICS passes its title here, so an override replaces the window caption.
        /// </summary>
        public static string ICSName(string def)
        {
            CheckInit();
            if (_ICSName != "")
                return _ICSName;
            else
                return def;
        }
        public static string AboutBoxTitle(string def)
        {
            CheckInit();
            if (_AboutBoxTitle != "")
                return _AboutBoxTitle;
            else
                return def;
        }
        public static string GenericProductName(string def)
        {
            CheckInit();
            if (_GenericProductName != "")
                return _GenericProductName;
            else
                return def;
        }
        public static string CustAWiCName(string def)
        {
            CheckInit();
            if (_custAWiCName != "")
                return _custAWiCName;
            else
                return def;
        }

        public static string CustAWiCMgrName(string def)
        {
            CheckInit();
            if (_custAWiCMgrName != "")
                return _custAWiCMgrName;
            else
                return def;
        }

        public static string CustAWiCICSName(string def)
        {
            CheckInit();
            if (_custAWiCICSName != "")
                return _custAWiCICSName;
            else
                return def;
        }
        public static string CustS64CPAName(string def)
        {
            CheckInit();
            if (_custS64CPAName != "")
                return _custS64CPAName;
            else
                return def;
        }


        /// <summary>
        /// _inited is set after the load attempt even when it failed. A missing or broken library
        /// is therefore tried only once, and the defaults are used for the rest of the run.
        /// </summary>
        private static void CheckInit()
        {
            if (!_inited)
            {
                LoadCustomerStuff();
                _inited = true;
            }
        }
        private static void LoadCustomerStuff()
        {
            try
            {
                // The library is loaded from beside the program, so it is looked for there.
                // GetVersionInfo throws when the file is not found, so this call also serves as
                // the existence check. Any exception is swallowed here and every field keeps its
                // default.
                System.Diagnostics.FileVersionInfo myFileVersionInfo =
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AWiCCust.dll"));

                // GetVersionInfo either throws or returns an object, so reaching this test means
                // the file exists.
                if (myFileVersionInfo != null)
                {
                    GetCustomRes();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies each override from CustomerRes.CustomerResource in turn. If one call throws, the
        /// exception reaches the catch in LoadCustomerStuff; fields already copied keep their
        /// values and the rest stay at their defaults.
        /// </summary>
        private static void GetCustomRes()
        {
            _CompanyLogo = CustomerRes.CustomerResource.GetLogo();
            _CompanyIcon = CustomerRes.CustomerResource.GetIcon();
            _companyNameLong = CustomerRes.CustomerResource.CompanyNameLong();
            _companyNameShort = CustomerRes.CustomerResource.CompanyNameShort();
            _copyRight = CustomerRes.CustomerResource.CopyRight();
            _AWiCName = CustomerRes.CustomerResource.AWiCName();
            _AWiCMgrName = CustomerRes.CustomerResource.AWiCMgrName();
            _ICSName = CustomerRes.CustomerResource.ICSCName();
            _AboutBoxTitle = CustomerRes.CustomerResource.AboutBoxTitle();
            _GenericProductName = CustomerRes.CustomerResource.GenericProductName();

            _custAWiCName = CustomerRes.CustomerResource.CustAWiCName();
            _custAWiCMgrName = CustomerRes.CustomerResource.CustAWiCMgrName();
            _custAWiCICSName = CustomerRes.CustomerResource.CustAWiCICSName();
            _custS64CPAName = CustomerRes.CustomerResource.CustS64CPAName();
        }

    }
}
