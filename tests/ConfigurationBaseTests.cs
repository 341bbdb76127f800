/*
 * Checks how ConfigurationBase turns stored XML text and typed defaults into values. A group
 * missing from the file must hold each property's default in ConfigItems, while stored text must
 * parse into the property's type, falling back to the default when it cannot be parsed.
 */
using System.Linq;
using Xunit;

namespace Valrizo.EvneRa.MfgCommon.Configuration.Tests
{
    public class ConfigurationBaseTests
    {
        [Fact]
        public void DefaultsBecomeItemsAndStoredValuesOverwriteThem()
        {
            var path = TestFiles.Write(
                "<Settings><Group><Text>milling</Text><Count>42</Count><Ratio>2.5</Ratio>" +
                "<Enabled>false</Enabled><Color>Blue</Color></Group></Settings>");
            var manager = new XmlFileConfiguraionManager(path);

            var fresh = new TestSettings(manager, "Missing");
            var stored = new TestSettings(manager);

            // ConfigItems is read straight after construction, with no property read first.
            Assert.Equal(new object[] { "none", 7, 0.5, true, Hue.Green },
                new[] { "Text", "Count", "Ratio", "Enabled", "Color" }.Select(n => fresh.ConfigItems[n]));
            Assert.Equal(new object[] { "milling", 42, 2.5, false, Hue.Blue }, stored.Values);
        }

        [Theory]
        [InlineData("<Count>abc</Count>", 7)]
        [InlineData("<Enabled>1</Enabled>", true)]
        [InlineData("<Color>Red</Color>", Hue.Red)]
        [InlineData("<Color>2</Color>", Hue.Blue)]
        [InlineData("<Color>Purple</Color>", Hue.Green)]
        public void TypedReadsParseStoredTextOrGiveDefault(string element, object expected)
        {
            var path = TestFiles.Write("<Settings><Group>" + element + "</Group></Settings>");
            var settings = new TestSettings(new XmlFileConfiguraionManager(path));

            // For "<Count>abc</Count>" the first '>' is at index 6, so Substring(1, 5) gives
            // "Count", the property read by reflection.
            var name = element.Substring(1, element.IndexOf('>') - 1);
            Assert.Equal(expected, typeof(TestSettings).GetProperty(name).GetValue(settings));
        }
    }
}
