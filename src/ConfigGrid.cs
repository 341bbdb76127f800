/*
 * Shows a configuration object in a property grid. It copies the object's item values when it is
 * built, so Restore can put those values back and redisplay the object, while Save hands saving to
 * the configuration itself.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    /// <summary>
    /// IConfigControl implementation som visar valda object properties  i en PropertGrid
    /// Undviker Classconverter problem som uppkommer när medlemmar i Configurationsobjektet
    /// saknar ett default Value attribute 
    /// </summary>
    internal class ConfigGrid : PropertyGrid, IConfigControl
    {
        #region FIELDS

        private readonly IConfiguration configuration;

        /// <summary>
        /// Copy of ConfigItems made once in the constructor and never refreshed. Restore always
        /// returns to that state, and it leaves alone any key added to ConfigItems later.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        #endregion FIELDS

        #region CONSTRUCTORS

        public ConfigGrid(IConfiguration configuration)
        {
            this.configuration = configuration;
            foreach (var c in configuration.ConfigItems)
            {
                values.Add(c.Key, c.Value);
            }

            this.SelectedObject = configuration;
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        public IConfiguration Configuration => configuration;

        public Control NativeControl => this;

        #endregion PROPERTIES

        #region METHODS

        public void Save()
        {
            Configuration.Save();
        }

        public void Restore()
        {
            foreach (var item in values.Keys)
            {
                // Writes go to the live ConfigItems dictionary, so the configuration object itself
                // is rolled back, not only the grid's view.
                Configuration.ConfigItems[item] = values[item];
            }
            // Assigning SelectedObject again makes the grid read the object anew after its items
            // changed underneath it.
            this.SelectedObject = Configuration;
            this.Update();
        }

        #endregion METHODS
    }
}
