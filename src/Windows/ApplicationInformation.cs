/*
 * Reports where the running application lives and what version it carries, using Windows Forms
 * Application, the current AppDomain and assembly metadata, and turns relative paths into absolute
 * ones under the startup directory. Several methods are extension methods on Assembly; the
 * parameterless version methods read the entry assembly instead.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace Curtain.Framework.Windows
{
    public static class ApplicationInformation
    {
        /// <summary>
        /// 获取启动路径（使用此方法获得的应用程序启动路径在测试的时候会是被测试应用程序的位置，获得当前运行时目录推荐使用StartupDirectory）
        /// </summary>
        public static String StartupPath{
            get{
                return Application.StartupPath;
            }
        }

        /// <summary>
        /// 获得启动目录
        /// </summary>
        public static String StartupDirectory {
            get {
                // BaseDirectory is the directory the current AppDomain probes for assemblies,
                // which can differ from Application.StartupPath under a test host.
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// 获得执行路径
        /// </summary>
        public static String ExecutablePath {
            get {
                return Application.ExecutablePath;
            }
        }

        /// <summary>
        /// 将应用内读取的相对路径转换为绝对路径（以启动目录为根目录）
        /// </summary>
        /// <param name="relativePath">相对路径</param>
        /// <returns></returns>
        public static String GetAbsolutePath(string relativePath) {
            // Path.Combine returns relativePath unchanged when it is rooted, so "\x.ini" is not
            // joined, while "cfg\a.ini" becomes the base directory followed by cfg\a.ini.
            return Path.Combine(StartupDirectory, relativePath);
        }









        /// <summary>
        /// 获取当前目录
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="hasPath"></param>
        /// <returns></returns>
        public static string GetAssemblyDirectory(this Assembly assembly, bool hasPath = true)
        {
            if (hasPath)
            {
                // CodeBase is a file URI, so Uri.LocalPath converts it to a file system path;
                // hasPath adds a trailing backslash so that file names can be appended directly.
                return Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath) + "\\";
            }
            else
            {
                return Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
            }
        }

        /// <summary>
        /// 获取程序集版本号
        /// </summary>
        /// <returns></returns>
        public static Version GetAssemblyVersion()
        {
            // Reads the entry assembly, the one whose entry point started the process, not the
            // assembly that holds this class.
            return Assembly.GetEntryAssembly().GetName().Version;
        }

        /// <summary>
        /// 获取程序集文件版本号
        /// </summary>
        /// <returns></returns>
        public static String GetAssemblyFileVersion()
        {
            // The file version comes from the Win32 version resource of the entry assembly's file
            // and can differ from the assembly version.
            return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
        }

        /// <summary>
        /// 获取程序集信息版本号
        /// </summary>
        /// <returns></returns>
        public static String GetAssemblyInformationalVersion()
        {
            // Goes through Windows Forms, whereas the Assembly overload below reads ProductVersion
            // from the file's version resource.
            return Application.ProductVersion;
        }

        /// <summary>
        /// 获取程序集版本号
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static Version GetAssemblyVersion(this Assembly assembly)
        {
            return assembly.GetName().Version;
        }

        /// <summary>
        /// 获取程序集文件版本号
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static String GetAssemblyFileVersion(this Assembly assembly)
        {
            return FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
        }

        /// <summary>
        /// 获取程序集信息版本号
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static String GetAssemblyInformationalVersion(this Assembly assembly)
        {
            return FileVersionInfo.GetVersionInfo(assembly.Location).ProductVersion;
        }
    }
}
