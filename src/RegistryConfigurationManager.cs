/*
 * Stores configuration groups in the Windows registry under SOFTWARE in the current-user or
 * local-machine hive, one subkey per configuration Name and one named value per item. Load copies
 * stored values into the item dictionary and sets the read-only flag from the key's default value;
 * Save writes every item back, creating keys as needed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Win32;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    #region RegistryConfigurationManager Class

    public class RegistryConfigurationManager : IConfigManager
    {
        public enum RegHive
        {
            LocalMachine,
            CurrentUser
        }

        private RegHive regHive;
        private string rootKeyPath;

        /// <summary>
        /// Uses the current-user hive, with the company and product names as the root path.
        /// </summary>
        public RegistryConfigurationManager()
            : this(RegHive.CurrentUser)
        {
        }

        public RegistryConfigurationManager(RegHive regHive)
            : this(regHive, String.Format(@"{0}\{1}", Application.CompanyName, Application.ProductName))
        {
        }

        public RegistryConfigurationManager(RegHive regHive, string rootKeyPath)
        {
            this.regHive = regHive;
            // The given path is always placed under SOFTWARE, so a path of A\B becomes
            // SOFTWARE\A\B.
            this.rootKeyPath = String.Format(@"SOFTWARE\{0}", rootKeyPath);
        }

        /// <summary>
        /// Each read creates the key if absent and returns a fresh writable handle, which the caller
        /// closes.
        /// </summary>
        private RegistryKey RootKey
        {
            get
            {
                RegistryKey rootKey;
                switch (regHive)
                {
                    case RegHive.LocalMachine:
                        rootKey = Registry.LocalMachine.CreateSubKey(rootKeyPath);
                        break;
                    case RegHive.CurrentUser:
                        rootKey = Registry.CurrentUser.CreateSubKey(rootKeyPath);
                        break;
                    default:
                        // Any hive value outside the two named members falls back to the
                        // current-user hive.
                        rootKey = Registry.CurrentUser.CreateSubKey(rootKeyPath);
                        break;
                }
                return rootKey;
            }
        }

        #region IConfigManager Members

        public void Load(IConfiguration configuration)
        {
            // The group key is opened for reading only, so a user who may not write to the hive can
            // still load. A group that was never saved has no key and leaves the items and the
            // read-only flag unchanged.
            RegistryKey configurationKey = (regHive == RegHive.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser)
                .OpenSubKey(rootKeyPath + @"\" + configuration.Name);
            if (configurationKey == null)
                return;

            foreach (string itemName in configurationKey.GetValueNames())
            {
                // Stored values overwrite existing entries and add new ones; items with no stored
                // value keep their current values.
                if (configuration.ConfigItems.ContainsKey(itemName))
                {
                    configuration.ConfigItems[itemName] = configurationKey.GetValue(itemName);
                }
                else
                {
                    configuration.ConfigItems.Add(itemName, configurationKey.GetValue(itemName));
                }
            }

            // The key's default (unnamed) value is the read-only marker: its presence alone,
            // whatever it holds, marks the group read-only.
            object readOnlyValue = configurationKey.GetValue("");
            configuration.SetReadOnly(readOnlyValue != null);

            configurationKey.Close();
        }

        public void Save(IConfiguration configuration)
        {
            // Both keys are created if absent and disposed once the loop ends.
            using (RegistryKey rootKey = RootKey)
            using (RegistryKey configurationKey = rootKey.CreateSubKey(configuration.Name))
            {
                // The read-only flag is not written, and stored values whose names are no longer
                // among the items stay in the registry.
                foreach (KeyValuePair<string, object> item in configuration.ConfigItems)
                {
                    configurationKey.SetValue(item.Key, item.Value);
                }
            }
        }

        #endregion
    }

    #endregion
}
