using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Curtain.Framework.Collections
{
    /// <summary>
    /// Defines a collection of two type key-value pairs.
    /// </summary>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    [Serializable]
    public class KeyValues<TKey, TValue> : Dictionary<TKey, TValue>
    {
        #region Constructors

        /// <summary>
        /// Initializes an empty collection.
        /// </summary>
        public KeyValues()
        {
        }

        /// <summary>
        /// Initializes a collection from serialized data.
        /// </summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The source of the data.</param>
        protected KeyValues(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value with a specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public new TValue this[TKey key]
        {
            // Hides Dictionary's indexer so that a null or missing key gives default(TValue)
            // instead of throwing. Code holding this object as a Dictionary still gets the base
            // indexer, which throws.
            get
            {
                if (key == null)
                {
                    return default(TValue);
                }
                if (base.ContainsKey(key))
                {
                    return base[key];
                }
                return default(TValue);
            }
            set
            {
                // A null key is ignored rather than throwing.
                if (key == null)
                {
                    return;
                }
                // A duplicate key overwrites the stored value instead of failing as Add would.
                if (base.ContainsKey(key))
                {
                    base[key] = value;
                }
                else
                {
                    base.Add(key, value);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets a value with a specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public TValue GetValue(TKey key)
        {
            return this[key];
        }

        /// <summary>
        /// Gets a string value with a specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The string value.</returns>
        public string GetStringValue(TKey key)
        {
            if (key == null)
            {
                return null;
            }
            object value = this[key];
            if (value == null)
            {
                return null;
            }
            // A null key, a missing key or a null value gives null.
            return value.ToString();
        }

        /// <summary>
        /// Indicates key existence.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True, the key is exist; false, not exist.</returns>
        public bool ContainsKey(TKey key)
        {
            // A null key gives false instead of ArgumentNullException.
            if (key == null)
            {
                return false;
            }
            return base.ContainsKey(key);
        }

        /// <summary>
        /// Try to get a value with a specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True, get the value is success; false, failed.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            if (key == null)
            {
                value = default(TValue);
                return false;
            }
            return base.TryGetValue(key, out value);
        }

        /// <summary>
        /// Try to get a string value with a specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The string value.</param>
        /// <returns>True, get the value is success; false, failed.</returns>
        public bool TryGetStringValue(TKey key, out string value)
        {
            if (key == null)
            {
                value = null;
                return false;
            }
            TValue v;
            if (base.TryGetValue(key, out v))
            {
                // True with a null string when the key exists but its value is null.
                value = (v == null ? null : v.ToString());
                return true;
            }
            value = null;
            return false;
        }
        public override string ToString()
        {
            // Pairs follow dictionary enumeration order. a→1 and b→null give "{[{a:1},{b:}]}", and
            // an empty collection gives "{[]}".
            StringBuilder sb = new StringBuilder("{[");
            System.Collections.IEnumerator myEnumerator = GetEnumerator();
            myEnumerator.Reset();
            int count = 0;
            while (myEnumerator.MoveNext())
            {
                if (count++ > 0)
                {
                    sb.Append(",");
                }
                KeyValuePair<TKey, TValue> pair = (KeyValuePair<TKey, TValue>)myEnumerator.Current;
                // A null value is written as nothing.
                sb.Append("{" + pair.Key + ":" + pair.Value + "}");
            }
            sb.Append("]}");
            return sb.ToString();
        }
        #endregion
    }
}
