using System;
using System.IO;
using System.Windows.Forms;
using Curtain.Framework.Helpers;
using Curtain.Framework.Windows;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void IniValueWrittenIsReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            Assert.True(INIHelper.Write("Main", "Name", "hello", path));
            Assert.Equal("hello", INIHelper.Read("main", "name", path));
            var ini = INIHelper.IniFile(path);
            Assert.Equal("hello", ini.Read("Main", "Name"));
            string value;
            Assert.False(ini.TryRead("Main", "Missing", out value));
            Assert.Equal((byte)'h', INIHelper.ReadBytes("Main", "Name", path)[0]);
        }

        [Fact]
        public void WindowCallsRunOnTheStandIn()
        {
            Assert.Equal('A', WindowsAPI.KeysToChar(Keys.A));
            Assert.False(WindowsAPI.WakeupWindow(IntPtr.Zero));
            Assert.True(WindowsAPI.WakeupWindow(new IntPtr(1)));
        }
    }
}
