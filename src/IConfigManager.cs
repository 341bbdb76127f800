/*
 * Loads and saves a configuration's items to and from a backing store.
 */
namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    #region IConfigManager Interface

    public interface IConfigManager
    {
        void Load(IConfiguration configuration);
        void Save(IConfiguration configuration);
    }

    #endregion
}
