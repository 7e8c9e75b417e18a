using System;
using System.Collections.Generic;
using System.Reflection;
namespace Curtain.Framework.Async
{
    public static class AsyncFactory
    {
        /// <summary>
        /// Keyed by the factory code; an entry stays only while its call is pending, and is removed
        /// on callback or cancel.
        /// </summary>
        internal static Dictionary<string, IAsyncInvoker> AsyncList = new Dictionary<string, IAsyncInvoker>();
        /// <summary>
        /// Namespace, type and method name of the delegate's target, plus the caller's code in
        /// brackets.
        /// </summary>
        const string CODE_FORMAT = "{0}.{1}.{2}[{3}]";
        /// <summary>
        /// 异步处理
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="callback">回调方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>返回调用方法的异步处理器</returns>
        public static IAsyncInvoker Invoke<T>(Func<T> method, Action<T> callback, string code = null)
        {
            string mcode = GetMethodCode(method.Method, code);
            // One lock makes the check and the add one step; BeginInvoke does not block.
            lock (AsyncList)
            {
                // If the same method and code is already running, that invoker is returned and the
                // new callback and argument are ignored.
                if (AsyncList.ContainsKey(mcode))
                {
                    return AsyncList[mcode];
                }
                var item = new AsyncInvoker<T>(code, method, callback);
                item.FactoryCode = mcode;
                // Registered before the call starts so a call that finishes at once can still
                // remove its entry.
                AsyncList.Add(mcode, item);
                item.Invoke();
                return item;
            }
        }
        /// <summary>
        /// 异步处理
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="callback">回调方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>返回调用方法的异步处理器</returns>
        public static IAsyncInvoker Invoke<K, T>(K arg, Func<K, T> method, Action<T> callback, string code = null)
        {
            string mcode = GetMethodCode(method.Method, code);
            lock (AsyncList)
            {
                if (AsyncList.ContainsKey(mcode))
                {
                    return AsyncList[mcode];
                }
                var item = new AsyncInvoker<K, T>(code, method, callback);
                item.FactoryCode = mcode;
                AsyncList.Add(mcode, item);
                item.Invoke(arg);
                return item;
            }
        }
        /// <summary>
        /// 获取调用方法的异步处理器
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>调用方法的异步处理器，不存在则返回null</returns>
        public static IAsyncInvoker GetInvoker<T>(Func<T> method, string code = null)
        {
            return GetInvoker(GetMethodCode(method.Method, code));
        }
        /// <summary>
        /// 获取调用方法的异步处理器
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>调用方法的异步处理器，不存在则返回null</returns>
        public static IAsyncInvoker GetInvoker<K, T>(Func<K, T> method, string code = null)
        {
            return GetInvoker(GetMethodCode(method.Method, code));
        }
        /// <summary>
        /// 获取调用方法的异步处理器
        /// </summary>
        /// <param name="factoryCode">异步工厂代码</param>
        /// <returns>调用方法的异步处理器，不存在则返回null</returns>
        public static IAsyncInvoker GetInvoker(string factoryCode)
        {
            lock (AsyncList)
            {
                if (AsyncList.ContainsKey(factoryCode))
                {
                    return AsyncList[factoryCode];
                }
            }
            return null;
        }
        /// <summary>
        /// 取消异步调用的方法
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>取消成功返回true，否则返回false</returns>
        public static bool Cancel<T>(Func<T> method, string code = null)
        {
            return Cancel(GetMethodCode(method.Method, code));
        }
        /// <summary>
        /// 取消异步调用的方法
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>取消成功返回true，否则返回false</returns>
        public static bool Cancel<K, T>(Func<K, T> method, string code = null)
        {
            return Cancel(GetMethodCode(method.Method, code));
        }
        /// <summary>
        /// 取消异步调用的方法
        /// </summary>
        /// <param name="factoryCode">异步工厂代码</param>
        /// <returns>取消成功返回true，否则返回false</returns>
        public static bool Cancel(string factoryCode)
        {
            // Returns true when an entry existed, even though CancelInvoke then waits for the call
            // to finish, outside the lock.
            IAsyncInvoker item = GetInvoker(factoryCode);
            if (item != null)
            {
                item.CancelInvoke();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断异步调用方法是否处于回调之前
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>true为处于回调之前，false为不处于回调之前，null为不存在</returns>
        public static bool? IsDoing<T>(Func<T> method, string code = null)
        {
            return IsDoing(GetMethodCode(method.Method, code));
        }
        /// <summary>
        /// 判断异步调用方法是否处于回调之前
        /// </summary>
        /// <param name="method">被调用的方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>true为处于回调之前，false为不处于回调之前，null为不存在</returns>
        public static bool? IsDoing<K, T>(Func<K, T> method, string code = null)
        {
            return IsDoing(GetMethodCode(method.Method, code));
        }
        /// <summary>
        /// 判断异步调用方法是否处于回调之前
        /// </summary>
        /// <param name="factoryCode">异步工厂代码</param>
        /// <returns>true为处于回调之前，false为不处于回调之前，null为不存在</returns>
        public static bool? IsDoing(string factoryCode)
        {
            IAsyncInvoker item = GetInvoker(factoryCode);
            if (item != null)
            {
                return item.IsDoing;
            }
            return null;
        }

        /// <summary>
        /// 返回异步调用已经存在的代码
        /// </summary>
        /// <param name="method">被调用方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>异步调用的代码</returns>
        public static string GetMethodCode<T>(Func<T> method, string code = null)
        {
            return GetMethodCode(method.Method, code);
        }
        /// <summary>
        /// 返回异步调用已经存在的代码
        /// </summary>
        /// <param name="method">被调用方法</param>
        /// <param name="code">异步工厂识别码</param>
        /// <returns>异步调用的代码</returns>
        public static string GetMethodCode<K, T>(Func<K, T> method, string code = null)
        {
            return GetMethodCode(method.Method, code);
        }
        static string GetMethodCode(MethodInfo method, string code = null)
        {
            // Lambdas from one method share a compiler-made declaring type and method name, so
            // only the code separates them; a null code leaves empty brackets.
            return string.Format(CODE_FORMAT, method.DeclaringType.Namespace, method.DeclaringType.Name, method.Name, code);
        }
    }
}
