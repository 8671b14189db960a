using System;
using GALROVIA.Registry;
using Xunit;

namespace VelviNo.Tests
{
    public class RegistryIOTests : IDisposable
    {
        const string Parent = @"Software\VelviNoTests";
        const string Key = @"HKEY_CURRENT_USER\" + Parent;

        public RegistryIOTests()
        {
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Parent).Close();
        }

        public void Dispose()
        {
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(Parent, false);
        }

        [Fact]
        public void ValueIsSetReadFoundAndDeleted()
        {
            IO.SetRegValue(Key, "Name", "Value");
            Assert.Equal("Value", IO.GetRegValue(Key, "Name"));
            Assert.True(IO.IsNameExists(Key, "Name"));
            IO.DeleteValue(IO.RegistryRoots.HKCU, Parent, "Name");
            Assert.False(IO.IsNameExists(Key, "Name"));
        }

        [Fact]
        public void CreatedKeyIsFoundAndAMissingKeyIsNot()
        {
            IO.CreateKey(IO.RegistryRoots.HKCU, Parent, "Child").Close();
            Assert.NotNull(IO.OpenKey(IO.RegistryRoots.HKCU, Parent + @"\Child"));
            Assert.True(IO.IsKeyExists(IO.RegistryRoots.HKCU, Parent + @"\Child"));
            Assert.True(IO.IsKeyExists(Key + @"\Child"));
            // Mono keeps key names in lower case; names are not case-sensitive.
            Assert.Equal(System.IO.Path.Combine(Parent, "Child"), (string)Assert.Single(IO.GetSubKeys(IO.RegistryRoots.HKCU, Parent)), ignoreCase: true);

            Assert.False(IO.IsKeyExists(IO.RegistryRoots.HKCU, Parent + @"\Missing"));
            Assert.False(IO.IsKeyExists(Key + @"\Missing"));
            Assert.Throws<Exception>(() => IO.CreateKey(IO.RegistryRoots.HKCU, Parent + @"\Missing", "Child"));
            Assert.Throws<Exception>(() => IO.DeleteValue(IO.RegistryRoots.HKCU, Parent + @"\Missing", "Name"));
        }
    }
}
