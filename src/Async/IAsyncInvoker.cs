namespace Curtain.Framework.Async
{
    /// <summary>
    /// 异步处理器接口
    /// </summary>
    public interface IAsyncInvoker
    {
        /// <summary>
        /// 表示是否正在处理
        /// </summary>
        bool IsDoing { get; }
        /// <summary>
        /// 结束异步调用
        /// </summary>
        /// <returns>是否成功结束异步调用</returns>
        bool CancelInvoke();
    }
}
