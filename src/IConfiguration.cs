/*
 * Describes a named group of configuration items kept in a string-keyed dictionary, with a manager
 * that persists it and a read-only flag.
 */
using System.Collections.Generic;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    #region IConfiguration Interface

    public interface IConfiguration
    {
        Dictionary<string, object> ConfigItems { get;}
        IConfigManager ConfigurationManager { get;}
        string DisplayName { get;}
        string Name { get;}
        void Load();
        void Save();
        bool IsReadOnly();
        void SetReadOnly(bool readOnly);
    }

    #endregion
}
