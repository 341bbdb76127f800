using System;
using System.IO;

namespace Valrizo.EvneRa.MfgCommon.Configuration.Tests
{
    public enum Hue
    {
        Red,
        Green,
        Blue
    }

    /// <summary>
    /// Settings group of the tests, with one property of each type that GetSetting reads.
    /// </summary>
    public class TestSettings : ConfigurationBase
    {
        public TestSettings(IConfigManager configurationManager, string name = "Group")
            : base(configurationManager, name)
        {
            DisplayName = "Title " + name;
        }

        public string Text
        {
            get => GetSetting(nameof(Text), "none");
            set => SetSetting(nameof(Text), value);
        }

        public int Count
        {
            get => GetSetting(nameof(Count), 7);
            set => SetSetting(nameof(Count), value);
        }

        public double Ratio
        {
            get => GetSetting(nameof(Ratio), 0.5);
            set => SetSetting(nameof(Ratio), value);
        }

        public bool Enabled
        {
            get => GetSetting(nameof(Enabled), true);
            set => SetSetting(nameof(Enabled), value);
        }

        public Hue Color
        {
            get => GetSetting(nameof(Color), Hue.Green);
            set => SetSetting(nameof(Color), value);
        }

        public object[] Values => new object[] { Text, Count, Ratio, Enabled, Color };

        /// <summary>
        /// Values that SaveEdited stores, in the order of Values.
        /// </summary>
        public static readonly object[] EditedValues = { "edited", 12, 3.25, false, Hue.Red };

        public void SaveEdited()
        {
            Text = "edited";
            Count = 12;
            Ratio = 3.25;
            Enabled = false;
            Color = Hue.Red;
            Save();
        }
    }

    internal static class TestFiles
    {
        /// <summary>
        /// Writes the XML into settings.xml in a fresh temporary folder and returns its path.
        /// </summary>
        public static string Write(string xml)
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "settings.xml");
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Root key path of a test's own, under which its registry groups are kept.
        /// </summary>
        public static string NewRootKeyPath() => @"MfgCommonTests\" + Guid.NewGuid().ToString("N");
    }
}
