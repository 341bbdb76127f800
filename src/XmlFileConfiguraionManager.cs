using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    /// <summary>
    /// Grundklass för hantering av lagring och uppläsning av konfigurationsvärden i XML format.
    /// Kan nedärvas för att kunna läsa och skriva i andra format (ex binär eller databas)
    /// </summary>
    public class XmlFileConfiguraionManager : IConfigManager
    {
        #region FIELDS

        private readonly string fileName;
        private readonly XmlDocument xmlDocument;
        private readonly XmlNode rootNode;

        private bool readOnly = false;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// The file must exist. It is parsed once here, and every Save writes this in-memory
        /// document back.
        /// </summary>
        public XmlFileConfiguraionManager(string configurationFile)
        {
            if (!File.Exists(configurationFile))
                throw new FileNotFoundException("File " + configurationFile + " not found");

            fileName = configurationFile;
            xmlDocument = new XmlDocument();
            xmlDocument.Load(configurationFile);
            rootNode = xmlDocument.DocumentElement;
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        public string FileName => fileName;

        #endregion PROPERTIES

        #region METHODS

        public void Load(IConfiguration configuration)
        {
            // The configuration name is used as an XPath expression under the root. A missing
            // section leaves the items at their defaults and the read-only flag unchanged.
            XmlNode sectionNode = rootNode.SelectSingleNode(configuration.Name);

            if (sectionNode == null)
                return;

            string sConfigValue;
            // Only elements are items; comments and other nodes in the section are skipped.
            foreach (XmlNode item in sectionNode.SelectNodes("*"))
            {
                // An element with child elements, or with no text, keeps its inner XML as indented
                // text, so markup that Save stored comes back whole.
                if (string.IsNullOrEmpty(item.InnerText) || item.SelectSingleNode("*") != null)
                    sConfigValue = FormatXmlString(item.InnerXml);
                else
                    sConfigValue = item.InnerText;

                // The text becomes a bool, int, double, DateTime or string, whichever parses
                // first.
                object configValue = RetypeValue(sConfigValue);

                // Elements with no matching property are added as well, so Save writes them back.
                if (configuration.ConfigItems.ContainsKey(item.Name))
                    configuration.ConfigItems[item.Name] = configValue;
                else
                    configuration.ConfigItems.Add(item.Name, configValue);
            }

            // The read-only flag follows the file attribute at each Load.
            var fileInfo = new FileInfo(fileName);
            configuration.SetReadOnly(fileInfo.IsReadOnly);
        }

        public void Save(IConfiguration configuration)
        {
            var fileInfo = new FileInfo(fileName);
            // A read-only file makes Save return without writing and without any error.
            if (fileInfo.IsReadOnly)
                return;

            XmlNode sectionNode = rootNode.SelectSingleNode(configuration.Name);
            if (sectionNode == null)
                sectionNode = rootNode.AppendChild(xmlDocument.CreateElement(configuration.Name));

            foreach (var item in configuration.ConfigItems)
            {
                XmlNode valueNode;
                try
                {
                    // The key is used as an XPath expression. If the expression throws, a new
                    // element is appended instead.
                    valueNode = sectionNode.SelectSingleNode(item.Key);
                    if (valueNode == null)
                        valueNode = sectionNode.AppendChild(xmlDocument.CreateElement(item.Key));

                }
                catch (Exception)
                {
                    valueNode = sectionNode.AppendChild(xmlDocument.CreateElement(item.Key));
                }

                string xmlString;
                // Text that parses as markup is stored as child nodes, which Load then reads back
                // through its inner XML. Other text is stored escaped.
                if (IsXmlString(item.Value.ToString(), out xmlString))
                    valueNode.InnerXml = xmlString;
                else
                    valueNode.InnerText = item.Value.ToString();
            }

            // The whole document is written, including sections owned by other configurations.
            xmlDocument.Save(FileName);
        }

        /// <summary>
        /// Returerar ett object med typen som matchar value bäst
        /// gör en safe attempt att hitta en culture som lyckas parsa strängen
        /// </summary>
        private object RetypeValue(string value)
        {
            CultureInfo EnglishUS = CultureInfo.GetCultureInfo(1033);

            bool bValue;
            int intValue;
            double doubleValue;
            DateTime dtValue;

            // Order decides the type: "true" becomes a bool and "42" an int. Save writes numbers in
            // the current culture, so its double parse comes before the en-US int parse, which
            // would read a decimal comma as a thousands separator and "2,5" as 25.
            if (bool.TryParse(value, out bValue))
                return bValue;

            if (int.TryParse(value, out intValue))
                return intValue;

            if (double.TryParse(value, out doubleValue))
                return doubleValue;

            if (int.TryParse(value, NumberStyles.Any, EnglishUS, out intValue))
                return intValue;

            if (double.TryParse(value, NumberStyles.Any, EnglishUS, out doubleValue))
                return doubleValue;

            if (DateTime.TryParse(value, out dtValue))
                return dtValue;

            if (DateTime.TryParse(value, EnglishUS, DateTimeStyles.None, out dtValue))
                return dtValue;

            // Text that matches no type is kept as a string.
            return value;
        }

        private static bool IsXmlString(string inputString, out string xmlString)
        {
            xmlString = "";

            if (string.IsNullOrEmpty(inputString))
                return false;

            string test = inputString.Trim();
            // Returns early only when the text neither starts with '<' nor ends with '>'. Wrapping
            // in Root lets sibling elements such as "<a/><b/>" pass.
            if (!test.StartsWith("<") && !test.EndsWith(">"))
                return false;

            var xDoc = new XmlDocument();
            try
            {
                xDoc.LoadXml("<Root>" + test + "</Root>");
                xmlString = xDoc.DocumentElement?.InnerXml;
                return (xmlString != null);

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Whitespace-only input gives an empty string, and any parse failure returns the input
        /// unchanged.
        /// </summary>
        private static string FormatXmlString(string sUnformattedXml)
        {
            if (string.IsNullOrEmpty(sUnformattedXml))
                return string.Empty;

            if (string.IsNullOrEmpty(sUnformattedXml.Trim()))
                return string.Empty;

            try
            {
                //load unformatted xml into a dom
                var xd = new XmlDocument();
                // LoadXml needs a single root element, so several sibling elements land in the
                // catch and come back unformatted.
                xd.LoadXml(sUnformattedXml);

                //will hold formatted xml
                var sb = new System.Text.StringBuilder();

                //pumps the formatted xml into the StringBuilder above
                var sw = new StringWriter(sb);

                //does the formatting
                XmlTextWriter xtw = null;
                try
                {
                    //point the xtw at the StringWriter
                    xtw = new XmlTextWriter(sw);

                    //we want the output formatted
                    xtw.Formatting = Formatting.Indented;

                    //get the dom to dump its contents into the xtw 
                    xd.WriteTo(xtw);
                }
                finally
                {
                    //clean up even if error
                    xtw?.Close();
                }

                //return the formatted xml
                return sb.ToString();
            }
            catch
            {
                //return the original
                return sUnformattedXml;
            }
        }

        #endregion METHODS
    }
}
