using System;
using System.Windows.Forms;

namespace Valrizo.EvneRa.MfgCommon.Configuration.Example
{
    /// <summary>
    /// Shape a machine cuts, kept as an enum setting.
    /// </summary>
    public enum Shape
    {
        Round,
        Square,
        Hexagon
    }

    /// <summary>
    /// One settings group: each property reads and writes one typed item.
    /// </summary>
    public class MachineSettings : ConfigurationBase
    {
        #region CONSTRUCTORS

        public MachineSettings(IConfigManager configurationManager, string name, string displayName)
            : base(configurationManager, name)
        {
            DisplayName = displayName;
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        public string Operator
        {
            get => GetSetting(nameof(Operator), "Anna");
            set => SetSetting(nameof(Operator), value);
        }

        public int BatchSize
        {
            get => GetSetting(nameof(BatchSize), 100);
            set => SetSetting(nameof(BatchSize), value);
        }

        public double Speed
        {
            get => GetSetting(nameof(Speed), 1.5);
            set => SetSetting(nameof(Speed), value);
        }

        public bool Coolant
        {
            get => GetSetting(nameof(Coolant), true);
            set => SetSetting(nameof(Coolant), value);
        }

        public Shape Shape
        {
            get => GetSetting(nameof(Shape), Shape.Round);
            set => SetSetting(nameof(Shape), value);
        }

        #endregion PROPERTIES

        #region METHODS

        public override string ToString() =>
            $"{DisplayName}: Operator={Operator} BatchSize={BatchSize} Speed={Speed} Coolant={Coolant} Shape={Shape}";

        #endregion METHODS
    }

    /// <summary>
    /// Shows the settings dialog with one group kept in the XML file named as the one argument and
    /// one kept in the registry, then prints the dialog result and both groups.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ConfigExample <settings.xml>");
                return 2;
            }

            var fileSettings = new MachineSettings(new XmlFileConfiguraionManager(args[0]), "Lathe", "Lathe (file)");
            var registrySettings = new MachineSettings(new RegistryConfigurationManager(), "Mill", "Mill (registry)");

            Application.EnableVisualStyles();
            using (var form = new ConfigForm(new IConfiguration[] { fileSettings, registrySettings }))
            {
                Console.WriteLine(form.ShowDialog());
            }

            Console.WriteLine(fileSettings);
            Console.WriteLine(registrySettings);
            return 0;
        }
    }
}
