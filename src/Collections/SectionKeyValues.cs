using System;
using System.Collections.Generic;
using System.Text;

namespace Curtain.Framework.Collections
{
    /// <summary>
    /// Defines a collection of two type key-value pairs base on a section key.
    /// </summary>
    /// <typeparam name="TSection">The section key type.</typeparam>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    [Serializable]
    public class SectionKeyValues<TSection, TKey, TValue>
    {
        #region Fields

        /// <summary>
        /// Each section maps to its own inner collection. An entry can hold null if null was
        /// assigned through the section indexer.
        /// </summary>
        private KeyValues<TSection, KeyValues<TKey, TValue>> _sectionKeyValues = new KeyValues<TSection, KeyValues<TKey, TValue>>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets a count of section.
        /// </summary>
        public int SectionCount { get { return _sectionKeyValues.Count; } }

        /// <summary>
        /// Gets all of sections.
        /// </summary>
        public Dictionary<TSection, KeyValues<TKey, TValue>>.KeyCollection Sections { get { return _sectionKeyValues.Keys; } }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public Dictionary<TSection, KeyValues<TKey, TValue>>.ValueCollection KeyValues { get { return _sectionKeyValues.Values; } }

        /// <summary>
        /// Gets or sets the key-value pairs with a specified section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns>The key-value pairs.</returns>
        public KeyValues<TKey, TValue> this[TSection section]
        {
            get
            {
                // Goes through KeyValues' indexer, so a missing or null section gives null rather
                // than throwing.
                return _sectionKeyValues[section];
            }
            set
            {
                // A null section is ignored. Assigning null keeps the section with a null
                // collection.
                _sectionKeyValues[section] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value with a specified section and key.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public TValue this[TSection section, TKey key]
        {
            get
            {
                // A null section or key, a missing section, a null section collection or a missing
                // key all give default(TValue).
                if (section == null || key == null)
                {
                    return default(TValue);
                }
                KeyValues<TKey, TValue> tmp = _sectionKeyValues[section];
                if (tmp != null)
                {
                    return tmp[key];
                }
                return default(TValue);
            }
            set
            {
                if (section == null || key == null)
                {
                    return;
                }
                KeyValues<TKey, TValue> tmp = _sectionKeyValues[section];
                if (tmp == null)
                {
                    // The first write to a section creates its collection.
                    tmp = new KeyValues<TKey, TValue>();
                }
                tmp[key] = value;
                // Needed to register a newly created collection. For an existing one it stores the
                // same reference again.
                _sectionKeyValues[section] = tmp;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the count of key-value pairs with a specified section key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <returns>The key-value pairs count.</returns>
        public int GetKeyValueCount(TSection section)
        {
            // A missing or null section counts as 0.
            KeyValues<TKey, TValue> tmp = _sectionKeyValues[section];
            if (tmp == null)
            {
                return 0;
            }
            return tmp.Count;
        }

        /// <summary>
        /// Gets the value with a specified section key and value key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public TValue GetValue(TSection section, TKey key)
        {
            return this[section, key];
        }

        /// <summary>
        /// Gets the string value with a specified section and key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <returns>The string value.</returns>
        public string GetStringValue(TSection section, TKey key)
        {
            // Missing entries and null values give null.
            object value = this[section, key];
            if (value == null)
            {
                return null;
            }
            return value.ToString();
        }

        /// <summary>
        /// Compete to clear.
        /// </summary>
        public void Clear()
        {
            // Removes every section, not only their pairs.
            _sectionKeyValues.Clear();
        }

        /// <summary>
        /// Clears key-value pairs with a specified section key.
        /// </summary>
        /// <param name="section">The section key.</param>
        public void ClearKeyValues(TSection section)
        {
            // Keeps the section entry, now empty, so ContainsSection still returns true.
            // Remove(section) drops the entry.
            KeyValues<TKey, TValue> tmp = _sectionKeyValues[section];
            if (tmp != null)
            {
                tmp.Clear();
            }
        }

        /// <summary>
        /// Indicates key existence.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <returns>True, the section key is exist; false, not exist.</returns>
        public bool ContainsSection(TSection section)
        {
            // A null section gives false through KeyValues.ContainsKey.
            return _sectionKeyValues.ContainsKey(section);
        }

        /// <summary>
        /// Indicates key existence in a specified section.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <returns>True, the key is exist; false, not exist.</returns>
        public bool ContainsKey(TSection section, TKey key)
        {
            // False when the section is absent. The key is looked for only in that section.
            return _sectionKeyValues.ContainsKey(section) && _sectionKeyValues[section].ContainsKey(key);
        }

        /// <summary>
        /// Returns the result of search a key from all sections.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The search result.</returns>
        public TSection[] ContainsKey(TKey key)
        {
            if (key == null)
            {
                // A null key gives null. A key found in no section gives an empty array.
                return null;
            }
            List<TSection> result = new List<TSection>();

            // Sections are listed in dictionary enumeration order, and sections holding null are
            // skipped.
            foreach (KeyValuePair<TSection, KeyValues<TKey, TValue>> pair in _sectionKeyValues)
            {
                if (pair.Value != null && pair.Value.ContainsKey(key))
                {
                    result.Add(pair.Key);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Indicates value existence.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>True, the value is exist; false, not exist.</returns>
        public bool ContainsValue(TValue value)
        {
            foreach (KeyValuePair<TSection, KeyValues<TKey, TValue>> pair in _sectionKeyValues)
            {
                // Values are compared with TValue's default equality comparer, and the search
                // stops at the first match.
                if (pair.Value != null && pair.Value.ContainsValue(value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a key-value pairs with a specified section key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <returns>True, removed successfully; false, failed to remove. </returns>
        public bool Remove(TSection section)
        {
            // Removes the section with all its pairs. The call goes straight to Dictionary.Remove,
            // so a null section throws ArgumentNullException instead of returning false.
            return _sectionKeyValues.Remove(section);
        }

        /// <summary>
        /// Removes a value with specified section key and key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <returns>True, removed successfully; false, failed to remove. </returns>
        public bool Remove(TSection section, TKey key)
        {
            KeyValues<TKey, TValue> tmp = _sectionKeyValues[section];
            // False when the section is missing or holds null, or when the key isn't in it.
            return tmp != null && tmp.Remove(key);
        }

        /// <summary>
        /// Try to get a value with a specified section and key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True, get the value is success; false, failed.</returns>
        public bool TryGetValue(TSection section, TKey key, out TValue value)
        {
            // Each step is checked so nothing throws. The result is true only when the key exists,
            // even if the stored value is null.
            if (section == null || key == null)
            {
                value = default(TValue);
                return false;
            }
            if (!_sectionKeyValues.ContainsKey(section))
            {
                value = default(TValue);
                return false;
            }
            KeyValues<TKey, TValue> tmp = _sectionKeyValues[section];
            if (tmp == null)
            {
                value = default(TValue);
                return false;
            }
            if (!tmp.ContainsKey(key))
            {
                value = default(TValue);
                return false;
            }
            value = tmp[key];
            return true;
        }

        /// <summary>
        /// Try to get a string value with a specified section and key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The string value.</param>
        /// <returns>True, get the value is success; false, failed.</returns>
        public bool TryGetStringValue(TSection section, TKey key, out string value)
        {
            if (section == null || key == null)
            {
                value = null;
                return false;
            }
            TValue v;
            if (TryGetValue(section, key, out v))
            {
                // True with a null string when the key exists but holds null.
                value = (v == null ? null : v.ToString());
                return true;
            }
            value = null;
            return false;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{[");
            System.Collections.IEnumerator myEnumerator = _sectionKeyValues.GetEnumerator();
            myEnumerator.Reset();
            int count = 0;
            while (myEnumerator.MoveNext())
            {
                if (count++ > 0)
                {
                    sb.Append(",");
                }
                KeyValuePair<TSection, KeyValues<TKey, TValue>> pair = (KeyValuePair<TSection, KeyValues<TKey, TValue>>)myEnumerator.Current;
                // Output is nested: section s holding k→1 gives "{[{s:{[{k:1}]}}]}".
                sb.Append("{" + pair.Key.ToString() + ":" + pair.Value.ToString() + "}");
            }
            sb.Append("]}");
            return sb.ToString();
        }


        #endregion

    }
}
