/*
 * Creates objects by reflection with Activator.CreateInstance, choosing a constructor whose
 * parameters match the given arguments.
 */
using System;
using System.Reflection;

namespace Curtain.Framework.Helpers
{
    public static class ObjectHelper
    {
        /// <summary>
        /// Only public instance constructors are searched, so a private or internal constructor is
        /// not found and Activator throws MissingMethodException.
        /// </summary>
        private const BindingFlags I_BINDINGFLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.CreateInstance;
        
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="type"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static object CreateInstance(Type type, params object[] args)
        {
            return Activator.CreateInstance(type, I_BINDINGFLAGS, null, args, null);
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="args"></param>
        /// <returns></returns>
        public static T CreateInstance<T>(params object[] args)
        {
            // The final null is the activation-attributes argument; otherwise the call matches the
            // non-generic overload.
            return (T)Activator.CreateInstance(typeof(T), I_BINDINGFLAGS, null, args, null, null);
        }

    }
}
