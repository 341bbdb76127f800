/*
 * Base for application configuration objects, keeping a name-to-value dictionary that is first
 * seeded from the public properties declared on the concrete class. The configuration manager then
 * fills that dictionary from storage during construction. Typed GetSetting overloads read an entry
 * and fall back to the given default when it is missing, null or cannot be converted, and
 * SetSetting adds or replaces an entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    /// <summary>
    /// Basklass för applikationsspecifika konfigurationsobjekt
    /// innehåller metoder för att läsa och skriva individuella konfigurationsvärden med både generisk och typade returvärden.
    /// </summary>
    public abstract class ConfigurationBase : IConfiguration
    {
        #region FIELDS

        private bool isReadOnly;
        #endregion FIELDS

        #region CONSTRUCTORS

        public ConfigurationBase(IConfigManager configurationManager) : this(configurationManager, string.Empty)
        {
        }

        public ConfigurationBase(IConfigManager configurationManager, string name)
        {
            // A null or empty name falls back to the runtime type name, so a subclass AppConfig
            // gets Name "AppConfig". The XML manager uses Name as the element it looks up under
            // the root.
            this.Name = string.IsNullOrEmpty(name) ? GetType().Name : name;
            this.ConfigurationManager = configurationManager;
            // Items are seeded before Load so that stored values overwrite the property values
            // rather than being overwritten by them.
            this.CreateConfigItems();
            this.Load();
        }

        /// <summary>
        /// Dictionary där configurationsvärdena finns lagrade.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, object> ConfigItems
        {
            get; private set;
        }

        /// <summary>
        /// IConfigManager object som sköter laddning och lagring
        /// </summary>
        [Browsable(false)]
        public IConfigManager ConfigurationManager
        {
            get; private set;
        }

        /// <summary>
        /// Configuarationsobjektets namn som visas om det läggs på en tabb i ConfigForm
        /// </summary>
        [Browsable(false)]
        public string DisplayName
        {
            get; protected set;
        }
        [Browsable(false)]
        public string Name
        {
            get; protected set;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public void Load() => ConfigurationManager.Load(this);

        public void Save() => ConfigurationManager.Save(this);

        /// <summary>
        /// Set by the manager during Load; the XML manager copies the file's read-only flag here.
        /// </summary>
        public bool IsReadOnly() => isReadOnly;

        public void SetReadOnly(bool readOnly) => isReadOnly = readOnly;

        protected string GetSetting(string settingName, string defaultValue) =>
           GetSettingObject(settingName, defaultValue)?.ToString();

        protected int GetSetting(string settingName, int defaultValue)
        {
            int intValue;
            // Goes through text, so a stored 42 or "42" gives 42, while "4.5" or "abc" fails to
            // parse and returns the default.
            if (int.TryParse(GetSettingObject(settingName, defaultValue).ToString(), out intValue))
                return intValue;

            return defaultValue;
        }

        protected double GetSetting(string settingName, double defaultValue)
        {
            double dblValue;
            var configValue = GetSettingObject(settingName, defaultValue);

            if (double.TryParse(configValue.ToString(), out dblValue))
                return dblValue;

            if (double.TryParse(configValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out dblValue))
                return dblValue;

            try
            {
                return Convert.ToDouble(configValue);
            }
            catch
            {
                return defaultValue;
            }
        }

        protected bool GetSetting(string settingName, bool defaultValue)
        {
            bool boolValue;

            // bool.TryParse accepts only "true" or "false" in any letter case, so a stored "1" or
            // "yes" gives the default.
            if (bool.TryParse(GetSettingObject(settingName, defaultValue).ToString(), out boolValue))
                return boolValue;

            return defaultValue;
        }

        protected T GetSetting<T>(string settingName, T defaultValue)
            where T : Enum
        {
            object configValue = GetSettingObject(settingName, defaultValue);

            if (configValue == null)
                return defaultValue;

            // A value that is already T is returned as is. A boxed int is unboxed to the enum, so
            // the XML manager's int 3 for text "3" works. A string is parsed by member name, and a
            // failed parse gives the default, as does any other type such as a long.
            switch (configValue)
            {
                case T t: return t;
                case int intVal: return (T)configValue;
                case string stringVal:
                    try
                    {
                        return (T)Enum.Parse(typeof(T), stringVal);
                    }
                    catch
                    {
                        return defaultValue;
                    }

            }

            return defaultValue;
        }

        protected virtual object GetSettingObject(string settingName, object defaultValue)
        {
            // A missing key and a key stored with null both give the default.
            if (ConfigItems.TryGetValue(settingName, out object value))
            {
                if (value == null)
                    return defaultValue;
                return value;
            }

            return defaultValue;
        }

        protected virtual void SetSetting(string settingName, object value)
        {
            // Stores the value with no type check, leaving any conversion to the GetSetting
            // overloads.
            if (ConfigItems.ContainsKey(settingName))
                ConfigItems[settingName] = value;
            else
                ConfigItems.Add(settingName, value);
        }

        private void CreateConfigItems()
        {
            ConfigItems = new Dictionary<string, object>();
            Type type = GetType();

            foreach (var p in type.GetProperties())
            {
                try
                {
                    // Only properties whose declaring type has the same name as the runtime type
                    // are kept, which skips the base properties such as ConfigItems and Name.
                    // Properties whose getter throws, and indexers, fall into the catch and are
                    // skipped.
                    if (p.DeclaringType.Name != type.Name)
                        continue;

                    ConfigItems.Add(p.Name, p.GetValue(this, null));
                }
                catch (Exception) { continue; }
            }
        }

        #endregion METHODS
    }
}
