/*
 * Gathers facts about the local machine: computer, domain and user names from SystemInformation,
 * MAC addresses of network interfaces, IPv4 addresses from a DNS lookup of the host name, and
 * adapter details and the product UUID from WMI. Each property is computed again on every read,
 * and nothing is cached. The lookups that can fail wrap their work in try/catch and return null on
 * any exception, so callers must tell null apart from an empty array, which means the query ran
 * but matched nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Curtain.Framework.Windows
{
    /// <summary>
    /// 计算机信息
    /// </summary>
    /// <remarks>
    /// Mac地址字符串的连接字符，默认为“:”（如果应用还需要其他的连接字符请使用GetMacAddress需要连接符传入做参数来获取）。当同时获取到主板网卡地址和无线网卡地址时，MacAddress默认取主板网卡地址，要获取其他地址可调用GetMacAddress方法
    /// 无法获得硬盘信息：由于可以修改分区盘大小，修改序列号，所以硬盘信息只能用来做识别，不能作为唯一的验证信息，而且目前还没找到获取硬盘序列号的方法，所以应用中暂不使用此信息。
    /// 如果需要硬盘分区信息，可通过WMI查询Win32_LogicalDisk类型的实例获得，通过Win32_DiskDrive类型（未找到获取序列号属性）
    /// </remarks>
    public static class ComputerInformation
    {
        #region 关于计算机名称、域名、用户名的获取
        /// <summary>
        /// 获取计算机名称
        /// </summary>
        public static String Name
        {
            get { return SystemInformation.ComputerName; }
        }
        /// <summary>
        /// 获取计算机所在域的名称。如果计算机不属于某个域，返回值为一个计算机名，其中大量使用 NetBIOS 计算机名和标识路径（托盘图标、任务管理器、客户端名称和控制面板中都采用此计算机名）
        /// </summary>
        public static String DomainName
        {
            get { return SystemInformation.UserDomainName; }
        }
        /// <summary>
        /// 获取当前登录用户名
        /// </summary>
        public static String UserName
        {
            get { return SystemInformation.UserName; }
        }
        #endregion


        #region 关于物理网卡信息的获取
        /// <summary>
        /// Mac地址的连接字符
        /// </summary>
        private static string CONNCHAR = ":";

        /// <summary>
        /// 获取本机网卡数组
        /// </summary>
        public static NetworkInterface[] NetworkInterfaces
        {
            // Each read asks the system again, so the array can change between reads.
            get { return NetworkInterface.GetAllNetworkInterfaces(); }
        }

        
        /// <summary>
        /// 获取操作状态为Up的MAC地址，地址已“:”分隔
        /// </summary>
        public static string[] MacAddress
        {
            // Only interfaces whose state is Up are included, so a disconnected adapter is left
            // out; AllMacAddress includes it.
            get { return GetMacAddress(CONNCHAR, OperationalStatus.Up); }
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        public static string[] AllMacAddress
        {
            get { return GetMacAddress(CONNCHAR); }
        }


        /// <summary>
        /// 获取mac地址
        /// </summary>
        /// <param name="connchar">连接字符</param>
        /// <param name="operationalStatus">查询网卡操作状态</param>
        /// <returns>Mac地址，格式（XX:XX:XX:XX:XX:XX:XX:XX）</returns>
        public static string[] GetMacAddress(string connchar, OperationalStatus? operationalStatus = null)
        {
            try
            {
                NetworkInterface[] networkInterfaceArr = NetworkInterface.GetAllNetworkInterfaces();
                if (networkInterfaceArr.Length == 0)
                {
                    // No interfaces at all gives null, while interfaces that all fail the filters
                    // give an empty array.
                    return null;
                }
                List<String> macs = new List<String>();
                foreach (NetworkInterface ni in networkInterfaceArr)
                {
                    // A null status means no filtering by state.
                    if (operationalStatus == null || ni.OperationalStatus == operationalStatus.Value)
                    {
                        string mac = ni.GetPhysicalAddress().ToString();
                        // PhysicalAddress.ToString gives 12 hex digits for a 6-byte address;
                        // interfaces with any other length, such as loopback with an empty
                        // address, are skipped.
                        if (mac != null && mac.Length == 12)
                        {
                            // Placeholder 0 is the separator and 1 to 12 are the digits, so with
                            // ":" the twelve digits come out as six pairs joined by colons.
                            macs.Add(string.Format("{1}{2}{0}{3}{4}{0}{5}{6}{0}{7}{8}{0}{9}{10}{0}{11}{12}", connchar, mac[0], mac[1], mac[2], mac[3], mac[4], mac[5], mac[6], mac[7], mac[8], mac[9], mac[10], mac[11]));
                        }
                    }
                }
                return macs.ToArray();
            }
            catch
            {
                return null;
            }
        }
        #endregion


        #region 关于IP地址的获取
        /*
         * 在程序中获取用的比较多的是IP4地址，IP6地址存储形式需要uniqueidentifier
         */
        /// <summary>
        /// 获取网卡IP4地址数组
        /// </summary>
        public static string[] IP4Address
        {
            get
            {
                try
                {
                    // The addresses come from resolving the host name, not from the interfaces, so
                    // they are whatever name resolution returns for this machine.
                    IPHostEntry ipHostEntry = Dns.GetHostEntry(Dns.GetHostName());
                    List<String> ips = new List<String>();
                    foreach (IPAddress address in ipHostEntry.AddressList)
                    {
                        // InterNetwork is IPv4; IPv6 entries are skipped.
                        if (address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            ips.Add(address.ToString());
                        }
                    }
                    return ips.ToArray();
                }
                catch
                {
                    // A failed lookup, such as a DNS error, gives null.
                    return null;
                }
            }
        }
        #endregion


        #region 关于网卡信息
        /// <summary>
        /// 根据WMI获取启用的网卡信息
        /// </summary>
        /// <returns></returns>
        public static NetCard[] NetCardsByWMI
        {
            get
            {
                try
                {
                    // Win32_NetworkAdapterConfiguration has one instance per adapter
                    // configuration; only those with IPEnabled true are kept.
                    using (ManagementClass ncClass = new ManagementClass("Win32_NetworkAdapterConfiguration"))
                    {
                        using (var ncCol = ncClass.GetInstances())
                        {
                            List<NetCard> ncList = new List<NetCard>();
                            foreach (ManagementObject ncObj in ncCol)
                            {
                                // The cast assumes the property holds a boolean; any exception in
                                // the loop ends the whole read with null, not just the one
                                // adapter.
                                if ((bool)ncObj["IPEnabled"])
                                {
                                    NetCard nc = new NetCard();
                                    nc.Mac = ncObj["MacAddress"].ToString();
                                    // IPAddress is a string array that can hold both IPv4 and IPv6
                                    // entries; when it is missing, IP4 and IP6 stay unset.
                                    string[] ips = ncObj["IPAddress"] as string[];
                                    if (ips != null)
                                    {
                                        if (ips.Length == 1)
                                        {
                                            // A single entry is stored as IP4 whatever its family,
                                            // and IP6 stays unset.
                                            nc.IP4 = ips[0].ToString();
                                        }
                                        else if (ips.Length > 1)
                                        {
                                            // IPv6 addresses are the ones with colons.
                                            nc.IP4 = Array.Find(ips, ip => !ip.Contains(":"));
                                            // Array.Find returns the first match or null, so only
                                            // the first address of each family is kept.
                                            nc.IP6 = Array.Find(ips, ip => ip.Contains(":"));
                                        }
                                    }
                                    ncList.Add(nc);
                                }
                            }
                            return ncList.ToArray();
                        }

                    }
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion


        #region 关于UUID的获取
        public static string UUID
        {
            get
            {
                try
                {
                    // Stays null when the query returns no rows; with several rows, the last one
                    // wins.
                    string uuid = null;

                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(new SelectQuery("select * from Win32_ComputerSystemProduct")))
                    {
                        foreach (ManagementBaseObject share in searcher.Get())
                        {
                            using (share)
                            {
                                // Disposing each result object releases it before the loop moves
                                // on.
                                uuid = share["UUID"].ToString();
                            }
                        }
                    }

                    return uuid;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion
    }
}
