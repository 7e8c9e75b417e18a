using System;

namespace Curtain.Framework.Async
{
    /// <summary>
    /// 带参数的异步处理器
    /// </summary>
    public class AsyncInvoker<K, T> : IAsyncInvoker
    {
        private readonly string _code;
        private readonly Func<K, T> _method;
        private readonly Action<T> _callback;
        /// <summary>
        /// Runs the method bound to its argument, once Invoke is called.
        /// </summary>
        private AsyncInvoker<T> _invoker;
        /// <summary>
        /// 工厂标记码
        /// </summary>
        public string FactoryCode { get; internal set; }
        /// <summary>
        /// 表示是否正在处理
        /// </summary>
        public bool IsDoing
        {
            get { return _invoker != null && _invoker.IsDoing; }
        }
        /// <summary>
        /// 初始化异步处理器
        /// </summary>
        /// <param name="code">标记</param>
        /// <param name="method">被调用的方法</param>
        /// <param name="callback">回调方法</param>
        public AsyncInvoker(string code, Func<K, T> method, Action<T> callback)
        {
            _code = code;
            _method = method;
            _callback = callback;
        }
        /// <summary>
        /// 异步执行被调用的方法
        /// </summary>
        /// <param name="arg">被调用方法的参数</param>
        /// <returns>异步调用的结果</returns>
        public IAsyncResult Invoke(K arg)
        {
            _invoker = new AsyncInvoker<T>(_code, () => _method(arg), _callback);
            _invoker.FactoryCode = FactoryCode;
            return _invoker.Invoke();
        }
        /// <summary>
        /// 结束异步调用
        /// </summary>
        /// <returns>是否成功结束异步调用</returns>
        public bool CancelInvoke()
        {
            return _invoker.CancelInvoke();
        }
    }
}
