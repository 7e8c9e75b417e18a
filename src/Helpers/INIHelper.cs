/*
 * Reads and writes INI values through the WindowsAPI profile-string wrappers. Static methods take
 * the path on each call; an instance from IniFile resolves one path and keeps it. A path with no
 * ':' counts as relative and is joined to the startup directory by
 * ApplicationInformation.GetAbsolutePath. Reads check that the file exists first, and return an
 * empty string, null or false when it does not.
 */
using System;
using System.Text;
using System.IO;
using Curtain.Framework.Windows;

namespace Curtain.Framework.Helpers
{
    public class INIHelper
    {
        /// <summary>
        /// Resolved once in the constructor; every instance read and write uses this path.
        /// </summary>
        private String _filePath;

        /// <summary>
        /// 写Ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static Boolean Write(String section, String key, String value, string filePath)
        {
            if (String.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }
            else
            {
                // The presence of a colon is the only test for an absolute path, so "data\app.ini"
                // becomes the startup directory plus data\app.ini, while "C:\app.ini" is used as
                // given.
                if (filePath.IndexOf(':') == -1)
                {
                    filePath = ApplicationInformation.GetAbsolutePath(filePath);
                }

                // The file is not checked first, because the Windows profile API creates a missing
                // file when it writes.
                return WindowsAPI.WriteINI(section, key, value, filePath);
            }
        }

        /// <summary>
        /// 读取Ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static String Read(String section, String key, string filePath)
        {
            if (filePath.IndexOf(':') == -1)
            {
                filePath = ApplicationInformation.GetAbsolutePath(filePath);
            }
            if (File.Exists(filePath))
            {
                // Buffer and size are both 2048 characters, so a longer value is cut to fit; a
                // missing key yields the empty default.
                StringBuilder retVal = new StringBuilder(2048);
                WindowsAPI.ReadINI(section, key, String.Empty, retVal, 2048, filePath);
                return retVal.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 读取Ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] ReadBytes(String section, String key, string filePath)
        {
            // A null path skips the relative-path step; File.Exists(null) then returns false and
            // the method returns null.
            if (filePath != null && filePath.IndexOf(':') == -1)
            {
                filePath = ApplicationInformation.GetAbsolutePath(filePath);
            }
            if (File.Exists(filePath))
            {
                byte[] retVal = new byte[2048];
                WindowsAPI.ReadINI(section, key, String.Empty, retVal, 2048, filePath);
                // The whole 2048-byte buffer is returned, including the zero bytes after the
                // value, not just the value's length.
                return retVal;
            }
            else
            {
                return null;
            }
        }




        /// <summary>
        /// Private, so instances come only from IniFile, which rejects null or whitespace paths
        /// before this runs.
        /// </summary>
        private INIHelper(string filePath)
        {
            if (filePath.IndexOf(':') == -1)
            {
                filePath = ApplicationInformation.GetAbsolutePath(filePath);
            }
            this._filePath = filePath;
        }


        public static INIHelper IniFile(string filePath)
        {
            if (String.IsNullOrWhiteSpace(filePath))
            {
                return null;
            }
            else
            {
                return new INIHelper(filePath);
            }
   
        }

        /// <summary>
        /// 写Ini文件
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public Boolean Write(String section,String key,String value)
        {
            // True only when the underlying call returns a value greater than zero.
            return WindowsAPI.WriteINI(section, key,value, this._filePath);
        }

        /// <summary>
        /// 读取Ini文件的值
        /// </summary>
        /// <param name="section">小节名</param>
        /// <param name="key">项名</param>
        /// <returns></returns>
        public String Read(String section, String key)
        {
            if (File.Exists(this._filePath))
            {
                StringBuilder retVal = new StringBuilder(2048);
                WindowsAPI.ReadINI(section, key, String.Empty, retVal, 2048, this._filePath);
                return retVal.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// 读取Ini文件的值
        /// </summary>
        /// <param name="section">小节名</param>
        /// <param name="key">项名</param>
        /// <param name="value">返回值</param>
        /// <returns></returns>
        public bool TryRead(String section, String key,out string value)
        {
            value = null;
            if (File.Exists(this._filePath))
            {
                StringBuilder retVal = new StringBuilder(2048);
                // The default is null rather than empty, and the result is true only when more
                // than zero characters were copied, so a key that is present but has an empty
                // value also gives false and leaves value null.
                Boolean result= WindowsAPI.ReadINI(section, key,null, retVal, 2048, this._filePath);
                if (result)
                {
                    value = retVal.ToString();
                }
                return result;
            }
            else
            {
                return false;
            }
        }
    }
}
