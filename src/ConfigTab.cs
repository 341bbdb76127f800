/*
 * Tab page that holds one configuration editor filling the whole tab. The editor is either a
 * ConfigGrid the tab builds from a configuration or an IConfigControl the caller supplies, and
 * ConfigControl exposes it either way. Without a title, the tab uses the configuration's
 * DisplayName.
 */
using System.Windows.Forms;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    /// <summary>
    /// Class for ordnring av konfigurationsobject i tabbar.
    /// </summary>
    internal class ConfigTab : TabPage
    {
        #region FIELDS

        private ConfigGrid configGrid;

        private IConfigControl configControl;

        #endregion FIELDS

        #region CONSTRUCTORS

        private ConfigTab(IConfiguration config) : this(config, config.DisplayName)
        {
        }

        public ConfigTab(IConfiguration config, string title)
        {
            configGrid = new ConfigGrid(config);
            configGrid.Dock = DockStyle.Fill;
            this.Text = title;
            this.Controls.Add(configGrid);
            configControl = configGrid;
        }

        public ConfigTab(IConfigControl cfgCtrl) : this(cfgCtrl, cfgCtrl.Configuration.DisplayName)
        {
        }

        public ConfigTab(IConfigControl cfgCtrl, string title)
        {
            // Docking to Fill makes a caller-supplied control resize with the tab, the same as the
            // built-in grid.
            cfgCtrl.NativeControl.Dock = DockStyle.Fill;
            this.Text = title;
            this.Controls.Add(cfgCtrl.NativeControl);
            configControl = cfgCtrl;
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        public IConfigControl ConfigControl => configControl;

        /// <summary>
        /// Null when the tab was built from an IConfigControl, since only the IConfiguration
        /// constructors create a grid.
        /// </summary>
        public ConfigGrid ConfigGrid => configGrid;

        #endregion PROPERTIES
    }
}
