using System.Windows.Forms;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    /// <summary>
    /// Class for ordnring av konfigurationsobject i tabbar.
    /// </summary>
    internal class ConfigTab : TabPage
    {
        #region FIELDS

        private ConfigGrid cg;

        private IConfigControl cc;

        #endregion FIELDS

        #region CONSTRUCTORS

        private ConfigTab(IConfiguration Config) : this(Config, Config.DisplayName)
        {
        }

        public ConfigTab(IConfiguration Config, string title)
        {
            // Only this constructor creates a ConfigGrid. With a caller-supplied control,
            // configGrid stays null and only configControl is set.
            cg = new ConfigGrid(Config);
            cg.Dock = DockStyle.Fill;
            this.Text = title;
            this.Controls.Add(cg);
            cc = cg;
        }

        /// <summary>
        /// The tab title comes from the DisplayName of the control's configuration, so
        /// Configuration must not be null.
        /// </summary>
        public ConfigTab(IConfigControl cfgCtrl) : this(cfgCtrl, cfgCtrl.Configuration.DisplayName)
        {
        }

        public ConfigTab(IConfigControl cfgCtrl, string title)
        {
            // The caller's control is docked to fill this tab and is parented into it.
            cfgCtrl.NativeControl.Dock = DockStyle.Fill;
            this.Text = title;
            this.Controls.Add(cfgCtrl.NativeControl);
            cc = cfgCtrl;
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        public IConfigControl configControl => cc;

        public ConfigGrid configGrid => cg;

        #endregion PROPERTIES
    }
}
