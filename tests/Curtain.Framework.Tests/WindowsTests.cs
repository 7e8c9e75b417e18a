/*
 * Covers the Windows-facing helpers: INI files read and written by path or through a bound
 * instance, paths resolved against the startup directory, assembly versions and locations, machine
 * names and network addresses, and the window API wrappers. The INI tests use Guid-named files, so
 * each run starts from files that do not exist yet. Most later checks compare against values the
 * platform reports itself, such as Environment and AppDomain, rather than literals.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Curtain.Framework.Helpers;
using Curtain.Framework.Log;
using Curtain.Framework.Windows;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void IniValuesAreWrittenAndReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            // Write creates the file on first use and returns true when it succeeds.
            Assert.True(INIHelper.Write("Main", "Name", "窗帘", path));
            Assert.True(INIHelper.Write("Main", "Size", "10", path));
            // Section and key are matched without regard to case.
            Assert.Equal("窗帘", INIHelper.Read("main", "name", path));
            byte[] bytes = INIHelper.ReadBytes("Main", "Name", path);
            // ReadBytes returns the value as UTF-8 followed by a zero byte, so only the first six
            // bytes hold 窗帘.
            Assert.Equal(Encoding.UTF8.GetBytes("窗帘"), new ArraySegment<byte>(bytes, 0, 6));
            Assert.Equal(0, bytes[6]);

            // IniFile binds one path, so the instance calls leave it out.
            INIHelper ini = INIHelper.IniFile(path);
            Assert.True(ini.Write("Main", "Size", "20"));
            Assert.Equal("20", ini.Read("Main", "Size"));
            string value;
            Assert.True(ini.TryRead("Main", "Size", out value));
            Assert.Equal("20", value);
            // A missing key gives false and sets the out value to null.
            Assert.False(ini.TryRead("Main", "Missing", out value));
            Assert.Null(value);
            // Plain Read gives an empty string for an absent section rather than null.
            Assert.Equal("", ini.Read("Other", "Size"));
        }

        [Fact]
        public void IniPathsAreCheckedAndRelativeToTheStartupDirectory()
        {
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            // For a missing file the readers differ: Read gives an empty string, ReadBytes null
            // and TryRead false.
            Assert.Equal("", INIHelper.Read("Main", "Name", missing));
            Assert.Null(INIHelper.ReadBytes("Main", "Name", missing));
            string value;
            Assert.False(INIHelper.IniFile(missing).TryRead("Main", "Name", out value));
            // A blank path is refused with false instead of an exception.
            Assert.False(INIHelper.Write("Main", "Name", "x", " "));
            Assert.Null(INIHelper.IniFile(""));

            string name = Guid.NewGuid() + ".ini";
            // A bare file name is written beside the application, under
            // AppDomain.CurrentDomain.BaseDirectory, as GetAbsolutePath confirms; the file is
            // deleted at the end.
            Assert.True(INIHelper.Write("Main", "Name", "relative", name));
            string absolute = ApplicationInformation.GetAbsolutePath(name);
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), absolute);
            Assert.Equal("relative", INIHelper.Read("Main", "Name", absolute));
            File.Delete(absolute);
        }

        [Fact]
        public void ApplicationPathsAndVersionsComeFromTheAssembly()
        {
            Assembly library = typeof(Logger).Assembly;
            string directory = Path.GetDirectoryName(library.Location);
            // The expected numbers are the ones the library assembly carries; the informational
            // version is checked only for its 1.0.0 prefix.
            Assert.Equal(new Version(1, 0, 0, 0), library.GetAssemblyVersion());
            Assert.Equal("1.0.0.0", library.GetAssemblyFileVersion());
            Assert.StartsWith("1.0.0", library.GetAssemblyInformationalVersion());
            Assert.Equal(directory, library.GetAssemblyDirectory(false));
            // GetAssemblyDirectory adds a trailing backslash by default; passing false returns the
            // bare directory.
            Assert.Equal(directory + "\\", library.GetAssemblyDirectory());
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, ApplicationInformation.StartupDirectory);
            Assert.Equal(Application.StartupPath, ApplicationInformation.StartupPath);
        }

        [Fact]
        public void ComputerNamesAndAddressesAreRead()
        {
            Assert.Equal(Environment.MachineName, ComputerInformation.Name);
            Assert.Equal(Environment.UserName, ComputerInformation.UserName);
            Assert.False(string.IsNullOrEmpty(ComputerInformation.DomainName));
            Assert.NotEmpty(ComputerInformation.NetworkInterfaces);
            // MAC addresses come as six upper-case hex pairs, joined by a colon by default or by
            // the separator given.
            Assert.All(ComputerInformation.AllMacAddress, mac => Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", mac));
            Assert.All(ComputerInformation.GetMacAddress("-"), mac => Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", mac));
            string[] all = ComputerInformation.AllMacAddress;
            // Every entry of MacAddress must also appear in AllMacAddress.
            Assert.All(ComputerInformation.MacAddress, mac => Assert.Contains(mac, all));
            // IP4Address can be null, so an empty array is checked in its place; each entry must
            // parse as IPv4.
            Assert.All(ComputerInformation.IP4Address ?? new string[0], ip => Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(ip).AddressFamily));
            // WMI is a Windows service: under Mono both come back null through their own catch.
            Assert.Null(ComputerInformation.NetCardsByWMI);
            Assert.Null(ComputerInformation.UUID);
        }

        [Fact]
        public void WindowCallsRunOnTheStandIn()
        {
            // Each lookup and device-context call with a null handle or an unknown title returns
            // zero.
            Assert.Equal(IntPtr.Zero, WindowsAPI.FindWindow(null, "none"));
            Assert.Equal(IntPtr.Zero, WindowsAPI.FindWindowEx(IntPtr.Zero, IntPtr.Zero, null, "none"));
            Assert.Equal(IntPtr.Zero, WindowsAPI.GetWindow(IntPtr.Zero, 5));
            // GetWindow also accepts a HandleRef, and NullHandleRef gives the same zero result.
            Assert.Equal(IntPtr.Zero, WindowsAPI.GetWindow(WindowsAPI.NullHandleRef, 5));
            Assert.Equal(IntPtr.Zero, WindowsAPI.GetForegroundWindow());
            Assert.Equal(IntPtr.Zero, WindowsAPI.GetWindowDC(IntPtr.Zero));
            Assert.Equal(0, WindowsAPI.ReleaseDC(IntPtr.Zero, IntPtr.Zero));
            Assert.True(WindowsAPI.MessageBeep(BeepType.Asterisk));
            Assert.Equal(IntPtr.Zero, WindowsAPI.SendMessage(IntPtr.Zero, 0x10, 0, 0));
            using (var control = new Control())
            {
                // The Control overload leaves the control's handle created, as the next assertion
                // checks.
                Assert.Equal(IntPtr.Zero, WindowsAPI.SendMessage(control, 0x10, 0, 0));
                Assert.True(control.IsHandleCreated);
            }
            Assert.Equal('A', WindowsAPI.KeysToChar(Keys.A));
            // WakeupWindow returns false for a zero handle and true for the non-zero handle given
            // here.
            Assert.False(WindowsAPI.WakeupWindow(IntPtr.Zero));
            Assert.True(WindowsAPI.WakeupWindow(new IntPtr(1)));
        }
    }
}
