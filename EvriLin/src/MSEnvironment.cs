/*
 * Reads installation facts for the instrument software from the local-machine registry, and
 * derives file paths and packed, comparable version numbers from them. Registry reads go through
 * getRegString and getRegInt. Both look under one fixed product root and turn any exception into
 * an empty string or zero. QuantVersion and QuantBuild parse registry text into integers through
 * VersionLongValue and BuildLongValue. The two device-driver methods load an XML file under
 * CustomerHome and turn one node's text into a full path; on any failure they return an empty
 * string.
 */
using System;
using Microsoft.Win32;
using System.Xml;
using System.IO;


namespace EvriLin
{
    class MSEnvironment
    {

        #region Constants

        private const string ALPHABET_UPPER = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string MASSHUNTERREGKEY = "SOFTWARE\\Agilent\\MassHunter\\Workstation\\";

        /// <summary>
        /// Packs a release into one int: the first letter's alphabet index (A = 0) is shifted left
        /// by 24, version by 10, and subVersion fills the low bits. For example "B" with 8 and 0
        /// gives (1 &lt;&lt; 24) + (8 &lt;&lt; 10) = 16785408. A first character that is not a
        /// letter contributes 0, and an empty string throws on value[0]. The fields stay apart only
        /// while subVersion is below 1024 and version is below 16384.
        /// </summary>
        public static int VersionLongValue(string value, int version, int subVersion)
        {
            value = value.ToUpper();
            int v = 0;
            if (value[0] >= 'A' && value[0] <= 'Z')
                v = value[0] - 'A';

            return (v << 24) + (version << 10) + subVersion;
        }

        /// <summary>
        /// Puts Build in the high 16 bits and subBuild in the low 16; 123 and 4 give 123 * 65536 +
        /// 4 = 8060932. The fields stay apart only while subBuild is below 65536.
        /// </summary>
        public static int BuildLongValue(int Build, int subBuild)
        {
            return (Build << 16) + subBuild;
        }

        public const int SCANSEGMENTS_PER_TIMESEGMENT = 200;
        public const int MINIMUM_DWELL_TIME = 2; // 2 ms
        public const double MASS_RESOLUTION = 0.05;
        public const string TIME_FORMAT = "###0.##0"; // format used as 0.000

        public const string MSPATH_ACQDATA = "\\AcqData";
        /// <summary>
        /// The instr paths end with a separator and are appended straight after CustomerHome, so
        /// that registry value must itself end with a separator.
        /// </summary>
        public const string MSPATH_INSTR = "instr\\";
        public const string MSPATH_INSTR_DEF = "instr\\default\\";

        /// <summary>
        /// As with MSPATH_ACQDATA, the leading backslash lets these be appended to a directory path
        /// that has no trailing separator.
        /// </summary>
        public const string XML_QQQMETHOD = "\\192_1.xml";
        public const string XML_QUANTREPORT = "\\report.results.xml";
        public const string XML_QUANTMETHOD = "\\updatedmrm.quantmethod.xml";

        /// <summary>
        /// Opens the root plus productKey under HKEY_LOCAL_MACHINE and returns the named value. A
        /// missing key leaves rk null, so GetValue throws and the catch returns an empty string. A
        /// missing value under an existing key comes back as null instead, and a non-string value
        /// fails the cast and also gives an empty string.
        /// </summary>
        static string getRegString(string productKey, string valueKey)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(MASSHUNTERREGKEY + productKey);
                return (string)rk.GetValue(valueKey);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup, but the value is unboxed to int. A missing key, a missing value or a
        /// non-integer value all throw and give 0, which the Installed properties read as not
        /// installed.
        /// </summary>
        static int getRegInt(string productKey, string valueKey)
        {
            try
            {
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(MASSHUNTERREGKEY + productKey);
                return (int)rk.GetValue(valueKey);
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region Installed Productss

        /// <summary>
        /// Reads a value on the parent of the product root, so it cannot use getRegString. On
        /// failure the empty result leaves every path built from it relative to the current
        /// directory.
        /// </summary>
        public static string CustomerHome
        {
            get
            {
                try
                {
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Agilent\\MassHunter");
                    return (string)rk.GetValue("CustomerHome");
                }
                catch
                {
                    return "";
                }
            }
        }
        public static bool IsQualInstalled
        {
            get
            {
                return getRegInt("Qual", "Setup") > 0;
            }
        }
        public static string QualHome
        {
            get
            {
                return getRegString("Qual", "Home");
            }
        }
        public static bool IsQuantInstalled
        {
            get
            {
                return getRegInt("Quant", "Setup") > 0;
            }
        }
        public static string QuantHome
        {
            get
            {
                return getRegString("Quant", "Home");
            }
        }
        public static string QuantVersionString
        {
            get
            {
                return getRegString("Quant\\Version", "Release");
            }
        }
        public static string QuantBuildString
        {
            get
            {
                return getRegString("Quant\\Version", "Build");
            }
        }
        /// <summary>
        /// Expects exactly three dot-separated parts with numeric second and third parts. Other
        /// part counts, conversion errors or a missing value fall through. The fallback is
        /// int.MaxValue when Setup marks the product installed, so an unparseable installed version
        /// compares above any packed value, and 0 when it is not installed.
        /// </summary>
        public static int QuantVersion
        {
            get
            {
                try
                {
                    string version = getRegString("Quant\\Version", "Release");
                    version.ToUpper();
                    string[] values = version.Split('.');
                    if (values.Length == 3)
                    {
                        return VersionLongValue(values[0], Convert.ToInt32(values[1]), Convert.ToInt32(values[2]));
                    }
                }
                catch
                {
                }
                if (IsQuantInstalled)
                    return int.MaxValue;
                else
                    return 0;
            }
        }
        public static int QuantBuild
        {
            get
            {
                try
                {
                    string build = getRegString("Quant\\Version", "Build");
                    build = build.ToUpper();
                    build = build.TrimStart(ALPHABET_UPPER.ToCharArray());
                    build = build.TrimEnd(ALPHABET_UPPER.ToCharArray());
                    string[] values = build.Split('.');

                    switch(values.Length)
                    {
                        case 1:
                            return BuildLongValue(Convert.ToInt32(values[0]), 0);
                        case 2:
                            return BuildLongValue(Convert.ToInt32(values[0]), Convert.ToInt32(values[1]));
                        case 4:
                            return BuildLongValue(Convert.ToInt32(values[2]), Convert.ToInt32(values[3]));
                    }
                }
                catch
                {
                }
                if (IsQuantInstalled)
                    return int.MaxValue;
                else
                    return 0;
            }
        }

        public static bool IsAcqInstalled
        {
            get
            {
                return getRegInt("Acq", "Setup") > 0;
            }
        }
        public static string AcqHome
        {
            get
            {
                return getRegString("Acq", "Home");
            }
        }
        public static string AcqMSDevice
        {
            get
            {
                return getRegString("Acq", "ConfiguredMSDevice");
            }
        }

        #region QQQ configuration
        public const string QQQ_DEVICEDRIVER_XML = "qqqdevicedriver.xml";
        /// <summary>
        /// Parse the device driver XML to get the relative path of qqqdeviceinfo.xml
        /// </summary>
        /// <returns>path of qqqdeviceinfo.xml</returns>
        public static string GetDeviceInfoFilePath()
        {
            // A missing file or a missing deviceInfoFile node leaves this empty string as the
            // result. A missing node makes InnerText throw into the catch.
            string path = string.Empty;
            try
            {
                string cfgPath = MSEnvironment.CustomerHome + MSPATH_INSTR_DEF + QQQ_DEVICEDRIVER_XML;
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities that the file
                // references.
                doc.XmlResolver = null;

                doc.Load(cfgPath);
                XmlNode node = doc.SelectSingleNode("//QQQDeviceDriver/deviceInfoFile");
                path = MSEnvironment.CustomerHome + MSPATH_INSTR_DEF + node.InnerText;
            }
            catch
            {}

            return path;
        }

        public const string QQQ_CALIBRATION_XML = "Calibration.xml";
        #endregion

        #region QQQMADLY File
        /// <summary>
        /// Reads the same driver file as GetDeviceInfoFilePath but checks the node for null, so a
        /// file without hwParamFile gives an empty path without an exception. QQQMADLY.Load reads
        /// that empty path as keep the current coefficients.
        /// </summary>
        public static string GetHWParamFilePath()
        {
            string path = string.Empty;
            try
            {
                string cfgPath = MSEnvironment.CustomerHome + MSPATH_INSTR_DEF + QQQ_DEVICEDRIVER_XML;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                doc.Load(cfgPath);
                XmlNode node = doc.SelectSingleNode("//QQQDeviceDriver/hwParamFile");
                if (node != null)
                    path = MSEnvironment.CustomerHome + MSPATH_INSTR_DEF + node.InnerText;
            }
            catch
            {
            }

            return path;
        }
        #endregion

        #endregion
    }
}
