using System;
using System.Runtime.Remoting.Messaging;
namespace Curtain.Framework.Async
{
    /// <summary>
    /// 异步处理器
    /// </summary>
    public class AsyncInvoker<T> : IAsyncInvoker
    {
        /// <summary>
        /// 是否处理已取消
        /// </summary>
        public bool Cancel { get; private set; }
        /// <summary>
        /// Set by CallBack once it has taken the call's result, after which a cancel no longer
        /// ends the call.
        /// </summary>
        private bool _ending;
        /// <summary>
        /// 标记
        /// </summary>
        public string Code { get; private set; }
        /// <summary>
        /// 工厂标记码
        /// </summary>
        public string FactoryCode { get; internal set; }
        /// <summary>
        /// 表示是否正在处理
        /// </summary>
        public bool IsDoing { get; private set; }
        /// <summary>
        /// 被调用的方法
        /// </summary>
        public Func<T> Method { get; private set; }
        /// <summary>
        /// 回调方法
        /// </summary>
        public Action<T> Callback { get; private set; }
        /// <summary>
        /// 异步调用的结果
        /// </summary>
        public IAsyncResult Result { get; private set; }
        /// <summary>
        /// 初始化异步处理器
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="callback">回调方法</param>
        public AsyncInvoker(string code, Func<T> method, Action<T> callback)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            this.Code = code;
            this.Method = method;
            this.Callback = callback;
        }
        /// <summary>
        /// 异步执行被调用的方法
        /// </summary>
        /// <returns>异步调用的结果</returns>
        public IAsyncResult Invoke(object arg)
        {
            // This invoker's method takes no argument, so arg is ignored.
            return Invoke();
        }
        /// <summary>
        /// 异步执行被调用的方法
        /// </summary>
        /// <returns>异步调用的结果</returns>
        public IAsyncResult Invoke()
        {
            // Set before the call starts, so a method that returns at once cannot finish first.
            this.IsDoing = true;
            // Delegate BeginInvoke runs the method on a thread-pool thread and then calls CallBack
            // there.
            var result = Method.BeginInvoke(CallBack, null);
            this.Result = result;
            return result;
        }
        /// <summary>
        /// 结束异步调用
        /// </summary>
        /// <returns>是否成功结束异步调用，被调用的方法如果是死循环则返回false</returns>
        public bool CancelInvoke()
        {
            try
            {
                // Cancel is set under the lock that CallBack takes, so only one of the two calls
                // EndInvoke and removes the entry; a callback that has already started, or an
                // earlier cancel, is left to finish.
                lock (this)
                {
                    if (this._ending || this.Cancel)
                    {
                        return true;
                    }
                    this.Cancel = true;
                }
                // Removed before the wait so a new Invoke with the same key can start straight away.
                if (this.FactoryCode != null)
                {
                    lock (AsyncFactory.AsyncList)
                    {
                        AsyncFactory.AsyncList.Remove(this.FactoryCode);
                    }
                }
                // EndInvoke blocks until the method returns and throws any exception it raised;
                // the flags are still set.
                Method.EndInvoke(Result);
            }
            finally
            {
                this.IsDoing = false;
                this.Cancel = true;
            }
            return true;
        }
        void CallBack(IAsyncResult iar)
        {
            try
            {
                lock (this)
                {
                    // After a cancel the result is not read and the callback is not run; the
                    // cancel has removed the entry, which may already belong to a new call.
                    if (this.Cancel || this.Callback == null)
                    {
                        this.IsDoing = false;
                        return;
                    }
                    this._ending = true;
                }
                if (this.FactoryCode != null)
                {
                    lock (AsyncFactory.AsyncList)
                    {
                        AsyncFactory.AsyncList.Remove(this.FactoryCode);
                    }
                }
                var result = (AsyncResult)iar;
                // The delegate taken from AsyncResult is the Method passed to BeginInvoke.
                var method = (Func<T>)result.AsyncDelegate;
                var back = method.EndInvoke(result);
                // The callback runs on the thread-pool thread, not the thread that started the
                // call.
                Callback.Invoke(back);
            }
            catch (Exception)
            {
                // An exception from the method or the callback ends the call here: thrown on the
                // thread-pool thread, it would end the process.
            }
            finally
            {
                this.IsDoing = false;
            }
        }
    }
}
