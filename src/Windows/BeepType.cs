namespace Curtain.Framework.Windows
{
    /// <summary>
    /// 蜂鸣音的类型，取值同Windows的MessageBeep
    /// </summary>
    public enum BeepType
    {
        /// <summary>
        /// 简单蜂鸣（0xFFFFFFFF）
        /// </summary>
        SimpleBeep = -1,
        /// <summary>
        /// 默认提示音（MB_OK）
        /// </summary>
        OK = 0x00,
        /// <summary>
        /// 错误（MB_ICONHAND）
        /// </summary>
        Hand = 0x10,
        /// <summary>
        /// 询问（MB_ICONQUESTION）
        /// </summary>
        Question = 0x20,
        /// <summary>
        /// 警告（MB_ICONEXCLAMATION）
        /// </summary>
        Exclamation = 0x30,
        /// <summary>
        /// 信息（MB_ICONASTERISK）
        /// </summary>
        Asterisk = 0x40
    }
}
