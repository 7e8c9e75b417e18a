using System;
using System.Runtime.Serialization;

namespace Curtain.Framework.Collections
{
    /// <summary>
    /// Provides methods for object attributes.
    /// </summary>
    [Serializable]
    public class Attributes : KeyValues<string, object>
    {
        /// <summary>
        /// Initializes an empty set of attributes.
        /// </summary>
        public Attributes()
        {
        }

        /// <summary>
        /// Initializes a set of attributes from serialized data.
        /// </summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The source of the data.</param>
        protected Attributes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets a value with a specified attribute key.
        /// </summary>
        /// <param name="key">The attribute key.</param>
        /// <returns>The attribute value.</returns>
        public T GetValue<T>(string key)
        {
            // A null key, a missing key, a null value and a value not assignable to T all give
            // default(T), so a 0 or null result can't tell these apart.
            if (key == null)
            {
                return default(T);
            }
            object v = this[key];
            if (v == null)
            {
                return default(T);
            }
            Type vt = v.GetType();
            Type t = typeof(T);

            // The value is cast and never converted: a boxed int read as long gives 0, and a
            // string "5" read as int gives 0.
            if (vt.IsSubclassOf(t) || t.IsAssignableFrom(vt))
            {
                return (T)v;
            }

            return default(T);
        }

        /// <summary>
        /// Try to get a value with a specified attribute key.
        /// </summary>
        /// <param name="key">The attribute key.</param>
        /// <param name="value">The attribute value.</param>
        /// <returns>True, get the value is success; false, failed.</returns>
        public bool TryGetValue<T>(string key, out T value)
        {
            if (key == null)
            {
                value = default(T);
                return false;
            }
            object v = null;
            if (base.TryGetValue(key, out v))
            {
                if (v == null)
                {
                    value = default(T);
                }
                else
                {
                    Type vt = v.GetType();
                    Type t = typeof(T);

                    if (vt.IsSubclassOf(t) || t.IsAssignableFrom(vt))
                    {
                        value = (T)v;
                    }
                    else
                    {
                        value = default(T);
                    }
                }
                // True whenever the key exists, even when value comes back as default(T) because
                // the stored value is null or of another type.
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
