/*
 * Checks the registry manager under the current user, using a fresh root key per test: values
 * saved by one settings object must come back in a new one, and a default value on a group's key
 * must mark that group read-only.
 */
using Microsoft.Win32;
using Xunit;

namespace Valrizo.EvneRa.MfgCommon.Configuration.Tests
{
    public class RegistryConfigurationManagerTests
    {
        private static RegistryConfigurationManager NewManager(string rootKeyPath) =>
            new RegistryConfigurationManager(RegistryConfigurationManager.RegHive.CurrentUser, rootKeyPath);

        [Fact]
        public void SavedValuesComeBackInNewObject()
        {
            var rootKeyPath = TestFiles.NewRootKeyPath();
            new TestSettings(NewManager(rootKeyPath)).SaveEdited();

            Assert.Equal(TestSettings.EditedValues, new TestSettings(NewManager(rootKeyPath)).Values);
        }

        [Fact]
        public void DefaultValueOnGroupKeyMarksGroupReadOnly()
        {
            var rootKeyPath = TestFiles.NewRootKeyPath();
            var writable = new TestSettings(NewManager(rootKeyPath));

            // The test expects the manager to keep groups under SOFTWARE, then the root key path,
            // then the group name.
            using (var groupKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\" + rootKeyPath + @"\Group"))
            {
                // An empty value name sets the key's default value.
                groupKey.SetValue("", "locked");
            }
            var locked = new TestSettings(NewManager(rootKeyPath));

            // This object was built before the default value existed and is still expected to
            // report writable.
            Assert.False(writable.IsReadOnly());
            Assert.True(locked.IsReadOnly());
        }
    }
}
