/*
 * Tests the settings dialog by building a ConfigForm from settings groups or from caller-supplied
 * controls, checking its tabs, and ending it with OK, Cancel or the window's close button from the
 * Shown event, so ShowDialog returns with no user present. Each test keeps its groups in a fresh
 * temporary XML file or a fresh current-user registry root key, so no test sees another's stored
 * values. After OK, new settings objects reading the same storage must see the edits; after
 * Cancel, the edited object itself must show its earlier value again.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Valrizo.EvneRa.MfgCommon.Configuration.Tests
{
    /// <summary>
    /// Dialog tests, kept in one class so that they never run in parallel.
    /// </summary>
    public class ConfigFormTests
    {
        /// <summary>
        /// Caller's own control, counting the calls that the dialog makes.
        /// </summary>
        private class CountingControl : IConfigControl
        {
            public CountingControl(IConfiguration configuration) => Configuration = configuration;

            public IConfiguration Configuration { get; }

            public Control NativeControl { get; } = new Panel();

            public int Saves { get; private set; }

            public int Restores { get; private set; }

            public void Save() => Saves++;

            public void Restore() => Restores++;
        }

        /// <summary>
        /// Single throws unless the form holds exactly one TabControl among its direct controls;
        /// the pages come back in tab order.
        /// </summary>
        private static TabPage[] Tabs(ConfigForm form) =>
            form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().ToArray();

        /// <summary>
        /// Shows the dialog, presses OK or Cancel once it is up and returns the dialog result.
        /// </summary>
        private static DialogResult Press(ConfigForm form, bool ok)
        {
            // The handler is attached before ShowDialog because ShowDialog blocks until the dialog
            // closes; clicking the form's AcceptButton or CancelButton once it is visible ends the
            // modal loop.
            form.Shown += (sender, e) => (ok ? form.AcceptButton : form.CancelButton).PerformClick();
            return form.ShowDialog();
        }

        /// <summary>
        /// Shows the dialog, closes it as the window's close button does once it is up and returns
        /// the dialog result.
        /// </summary>
        private static DialogResult CloseWindow(ConfigForm form)
        {
            // Closing the visible form follows the same path as the window's close button; the
            // Cancel test expects this to give DialogResult.Cancel.
            form.Shown += (sender, e) => form.Close();
            return form.ShowDialog();
        }

        /// <summary>
        /// The group name "Lathe" makes the expected tab title "Title Lathe", as TestSettings
        /// prefixes DisplayName with "Title ".
        /// </summary>
        private static TestSettings NewFileSettings(string path) => new TestSettings(new XmlFileConfiguraionManager(path), "Lathe");

        private static TestSettings NewRegistrySettings(string rootKeyPath) => new TestSettings(
            new RegistryConfigurationManager(RegistryConfigurationManager.RegHive.CurrentUser, rootKeyPath), "Mill");

        [Fact]
        public void OneTabPerConfigurationTitledByDisplayName()
        {
            var path = TestFiles.Write("<Settings />");
            var locked = NewRegistrySettings(TestFiles.NewRootKeyPath());
            locked.SetReadOnly(true);

            // The null entry yields no tab of its own, so only two tabs are expected, in the order
            // of the remaining groups.
            using (var form = new ConfigForm(new IConfiguration[] { NewFileSettings(path), null, locked }))
            {
                var tabs = Tabs(form);

                Assert.Equal(new[] { "Title Lathe", "Title Mill" }, tabs.Select(t => t.Text));
                // The tab of the group marked read-only is expected to be disabled.
                Assert.Equal(new[] { true, false }, tabs.Select(t => t.Enabled));
            }
        }

        [Fact]
        public void OkSavesEveryGroup()
        {
            var path = TestFiles.Write("<Settings />");
            var rootKeyPath = TestFiles.NewRootKeyPath();
            var file = NewFileSettings(path);
            var registry = NewRegistrySettings(rootKeyPath);

            using (var form = new ConfigForm(new IConfiguration[] { file, registry }))
            {
                // These edits come after the dialog was built, so OK must save the values held
                // when it is pressed.
                file.Count = 31;
                registry.Text = "boring";

                Assert.Equal(DialogResult.OK, Press(form, true));
            }

            // New objects reading the same file and key prove that the values reached storage.
            Assert.Equal(31, NewFileSettings(path).Count);
            Assert.Equal("boring", NewRegistrySettings(rootKeyPath).Text);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CancelPutsBackEarlierValues(bool closeWindow)
        {
            var settings = NewFileSettings(TestFiles.Write("<Settings><Lathe><Count>5</Count></Lathe></Settings>"));

            using (var form = new ConfigForm(settings))
            {
                // The file holds 5, so after Cancel the object must again report 5 rather than the
                // 99 set here.
                settings.Count = 99;

                Assert.Equal(DialogResult.Cancel, closeWindow ? CloseWindow(form) : Press(form, false));
            }

            Assert.Equal(5, settings.Count);
        }

        [Fact]
        public void OwnControlFillsTabAndGetsSaveAndRestore()
        {
            var settings = NewFileSettings(TestFiles.Write("<Settings />"));
            // Both controls wrap one settings object, but each is shown in its own dialog, so
            // their counts stay apart.
            var okControl = new CountingControl(settings);
            var cancelControl = new CountingControl(settings);

            using (var form = new ConfigForm(okControl))
            {
                var tab = Tabs(form).Single();
                Assert.Equal("Title Lathe", tab.Text);
                // The caller's control is expected to sit directly on the tab page and fill it.
                Assert.Same(tab, okControl.NativeControl.Parent);
                Assert.Equal(DockStyle.Fill, okControl.NativeControl.Dock);

                Press(form, true);
            }
            using (var form = new ConfigForm(new IConfigControl[] { cancelControl }))
            {
                Press(form, false);
            }

            // OK must call Save once and Restore never; Cancel must call Restore once and Save
            // never.
            Assert.Equal(new[] { 1, 0, 0, 1 },
                new[] { okControl.Saves, okControl.Restores, cancelControl.Saves, cancelControl.Restores });
        }
    }
}
