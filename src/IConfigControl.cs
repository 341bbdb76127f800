using System.Windows.Forms;

namespace Valrizo.EvneRa.MfgCommon.Configuration
{
    #region IConfigControl Interface

    /// <summary>
    /// Interface implemented by contril classes that provide configuration
    /// </summary>
    public interface IConfigControl
    {
        /// <summary>
        /// Settings group edited by this control.
        /// </summary>
        IConfiguration Configuration { get;}
        Control NativeControl { get;}
        /// <summary>
        /// Reverts the control to the stored settings.
        /// </summary>
        void Restore();
        void Save();
    }

    #endregion
}
