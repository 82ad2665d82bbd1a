/*
 * Static XPath helpers that read or write the inner text of a single node found from a given
 * XmlNode. Each two-argument overload passes a null namespace manager to the three-argument one,
 * which then queries without namespaces. A null parent or a missing node gives a fallback rather
 * than an exception. GetNodeString falls back to an empty string, and GetNodeInt and GetNodeDouble
 * build on it, returning -1 and 0.0 when the text is empty or does not parse.
 */
using System;
using System.Xml;


namespace EvriLin
{
    class XmlHelper
    {
        /// <summary>
        /// Helper to determine if a node exists
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static bool xmlHasNode(XmlNode parentNode, string xpath)
        {
            return HasNode(parentNode, null, xpath);
        }
        /// <summary>
        /// A null parent counts as no node.
        /// </summary>
        public static bool HasNode(XmlNode parentNode, XmlNamespaceManager nsmgr, string xpath)
        {
            XmlNode node = null;

            if (parentNode != null)
            {
                if (nsmgr != null)
                    node = parentNode.SelectSingleNode(xpath, nsmgr);
                else
                    node = parentNode.SelectSingleNode(xpath);
            }

            return node != null;
        }

        /// <summary>
        /// Helper to fetch boolean, int nodes
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static int GetNodeInt(XmlNode parentNode, string xpath)
        {
            return GetNodeInt(parentNode, null, xpath);
        }
        /// <summary>
        /// Int32.TryParse rejects decimals, so text such as "3500.0" also gives -1, which cannot be
        /// told apart from a stored -1.
        /// </summary>
        public static int GetNodeInt(XmlNode parentNode, XmlNamespaceManager nsmgr, string xpath)
        {
            string value = GetNodeString(parentNode, nsmgr, xpath);
            if (value.Length > 0)
            {
                int returnValue;
                if (Int32.TryParse(value, out returnValue))
                    return returnValue;
            }
            return -1;
        }


        /// <summary>
        /// Helper to fetch double nodes
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static double GetNodeDouble(XmlNode parentNode, string xpath)
        {
            return GetNodeDouble(parentNode, null, xpath);
        }
        /// <summary>
        /// Double.TryParse without a format provider uses the current culture, so which decimal
        /// separator parses depends on machine settings.
        /// </summary>
        public static double GetNodeDouble(XmlNode parentNode, XmlNamespaceManager nsmgr, string xpath)
        {
            string nodeValue = GetNodeString(parentNode, nsmgr, xpath);

            if (nodeValue.Length > 0)
            {
                double returnValue;
                if (Double.TryParse(nodeValue, out returnValue))
                    return returnValue;
            }
            return 0.0;
        }


        /// <summary>
        /// Helper to fetch string nodes
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public static string GetNodeString(XmlNode parentNode, string xpath)
        {
            return GetNodeString(parentNode, null, xpath);
        }
        /// <summary>
        /// An XPath starting with // searches the whole document, not only below parentNode.
        /// </summary>
        public static string GetNodeString(XmlNode parentNode, XmlNamespaceManager nsmgr, string xpath)
        {
            if (parentNode != null)
            {
                XmlNode node = null;
                if (nsmgr != null)
                    node = parentNode.SelectSingleNode(xpath, nsmgr);
                else
                    node = parentNode.SelectSingleNode(xpath);

                if (node != null)
                    return node.InnerText;
            }
            return String.Empty;
        }

        /// <summary>
        /// Helper to set node value
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xpath"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SetNode(XmlNode parentNode, string xpath, double value)
        {
            // ToString() without a format uses the current culture, so the text written depends on
            // machine settings.
            return SetNode(parentNode, xpath, value.ToString());
        }

        public static bool SetNode(XmlNode parentNode, string xpath, double value, string format)
        {
            return SetNode(parentNode, xpath, value.ToString(format));
        }

        /// <summary>
        /// Only replaces the text of an existing node and never creates one; it returns false for a
        /// null parent or no match. A null value is written as an empty string.
        /// </summary>
        public static bool SetNode(XmlNode parentNode, string xpath, string value)
        {
            if (parentNode != null)
            {
                XmlNode node = parentNode.SelectSingleNode(xpath);
                if (node != null)
                {
                    if (value != null)
                        node.InnerText = value;
                    else
                        node.InnerText = String.Empty;
                    return true;
                }
            }
            return false;
        }
    }
}
