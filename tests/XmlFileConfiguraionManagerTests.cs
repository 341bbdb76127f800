/*
 * Tests the XML file manager: a save-and-load round trip in the invariant and Swedish cultures, a
 * save that must add a missing group section while keeping other sections, unknown elements and
 * comments, markup in string values, a read-only file that must be left untouched, and a missing
 * file that must fail at construction. Files come from TestFiles.Write, so each test has its own
 * folder.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using Xunit;

namespace Valrizo.EvneRa.MfgCommon.Configuration.Tests
{
    public class XmlFileConfiguraionManagerTests
    {
        /// <summary>
        /// The document is loaded again on each call, so assertions see what Save wrote to disk,
        /// not what a manager holds.
        /// </summary>
        private static XmlNode Node(string path, string xpath)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document.SelectSingleNode(xpath);
        }

        /// <summary>
        /// Saves and loads in the given culture; sv-SE writes a decimal comma.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("sv-SE")]
        public void SavedValuesComeBackInNewObject(string culture)
        {
            // The culture is restored in finally so that later tests run in the machine's culture
            // even if an assertion fails; an empty name selects the invariant culture.
            var machineCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                var path = TestFiles.Write("<Settings />");
                new TestSettings(new XmlFileConfiguraionManager(path)).SaveEdited();

                // Ratio 3.25 would format as "3,25" in sv-SE, so this also checks that numbers
                // survive the current culture both ways.
                Assert.Equal(TestSettings.EditedValues, new TestSettings(new XmlFileConfiguraionManager(path)).Values);
            }
            finally
            {
                CultureInfo.CurrentCulture = machineCulture;
            }
        }

        [Fact]
        public void SaveCreatesSectionAndKeepsOtherSectionsUnknownElementsAndComments()
        {
            var path = TestFiles.Write("<Settings><Other><!--note--><Extra>kept</Extra></Other></Settings>");
            var manager = new XmlFileConfiguraionManager(path);
            // Both groups share one manager, and this object is built before the Group section
            // exists.
            var other = new TestSettings(manager, "Other");

            // Group is saved first, creating its section, and Other is saved afterwards, so the
            // later save must not lose either section.
            new TestSettings(manager).Save();
            other.Save();

            // The unknown Extra element is expected to show up among the group's items.
            Assert.Equal("kept", other.ConfigItems["Extra"]);
            Assert.Equal("kept", Node(path, "/Settings/Other/Extra").InnerText);
            Assert.Equal("note", Node(path, "/Settings/Other/comment()").Value);
            Assert.Equal("7", Node(path, "/Settings/Other/Count").InnerText);
            Assert.Equal("7", Node(path, "/Settings/Group/Count").InnerText);
        }

        [Fact]
        public void MarkupIsStoredAsElementsAndGroupedNumberIsReadAsInt()
        {
            var path = TestFiles.Write("<Settings><Group><Count>1,000</Count></Group></Settings>");
            // The string value contains markup, which is expected to be stored as a child element
            // rather than escaped text, and to read back as the same string.
            var settings = new TestSettings(new XmlFileConfiguraionManager(path)) { Text = "<Col name=\"a\">x</Col>" };
            settings.Save();

            var reloaded = new TestSettings(new XmlFileConfiguraionManager(path));

            // The stored "1,000" uses a grouping comma and is expected to read as 1000.
            Assert.Equal(1000, settings.Count);
            Assert.NotNull(Node(path, "/Settings/Group/Text/Col[@name='a']"));
            Assert.Equal("<Col name=\"a\">x</Col>", reloaded.Text);
        }

        [Fact]
        public void ReadOnlyFileMarksGroupAndIsNotWritten()
        {
            var path = TestFiles.Write("<Settings><Group><Count>3</Count></Group></Settings>");
            // With the read-only attribute set, Save is expected to return without throwing and
            // leave the file byte for byte as written.
            File.SetAttributes(path, FileAttributes.ReadOnly);
            var settings = new TestSettings(new XmlFileConfiguraionManager(path)) { Count = 9 };

            settings.Save();

            Assert.True(settings.IsReadOnly());
            Assert.Equal("<Settings><Group><Count>3</Count></Group></Settings>", File.ReadAllText(path));
        }

        [Fact]
        public void MissingFileThrows()
        {
            // The folder exists but the file was never created, and the constructor itself is
            // expected to throw.
            var path = Path.Combine(Path.GetDirectoryName(TestFiles.Write("<Settings />")), "missing.xml");

            Assert.Throws<FileNotFoundException>(() => new XmlFileConfiguraionManager(path));
        }
    }
}
