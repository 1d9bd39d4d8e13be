// Stand-in for the customer branding library AWiCCust.dll, which a customer supplies and this
// project does not have. It brands the program for one sample customer, with blank images.
using System.Drawing;

namespace CustomerRes
{
    public class CustomerResource
    {
        public static Bitmap GetLogo() { return new Bitmap(64, 64); }
        public static Icon GetIcon() { return Icon.FromHandle(new Bitmap(32, 32).GetHicon()); }
        public static string CompanyNameLong() { return "Sample Customer Corporation"; }
        public static string CompanyNameShort() { return "Sample"; }
        public static string CopyRight() { return "Copyright (C) Sample Customer Corporation"; }
        public static string AWiCName() { return "Sample Wireless Client"; }
        public static string AWiCMgrName() { return "Sample Wireless Manager"; }
        public static string ICSCName() { return "Sample Connection Sharing"; }
        public static string AboutBoxTitle() { return "About Sample Wireless"; }
        public static string GenericProductName() { return "Sample Wireless Adapter"; }
        public static string CustAWiCName() { return "Sample Client"; }
        public static string CustAWiCMgrName() { return "Sample Manager"; }
        public static string CustAWiCICSName() { return "Sample ICS"; }
        public static string CustS64CPAName() { return "Sample Access Point"; }
    }
}
