using System;

namespace Curtain.Framework.Windows
{
    /// <summary>
    /// 网卡信息
    /// </summary>
    public class NetCard
    {
        /// <summary>
        /// MAC地址
        /// </summary>
        public String Mac { get; set; }
        /// <summary>
        /// IP4地址
        /// </summary>
        public String IP4 { get; set; }
        /// <summary>
        /// IP6地址
        /// </summary>
        public String IP6 { get; set; }
    }
}
