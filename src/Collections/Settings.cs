namespace Curtain.Framework.Collections
{
    /// <summary>
    /// Provides methods for settings.
    /// </summary>
    [System.Serializable]
    public class Settings : SectionKeyValues<string, string, object>
    {
        /// <summary>
        /// Gets a value with a specified section and key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <returns>The value.</returns>
        public T GetValue<T>(string section, string key)
        {
            // A null section or key, a missing entry, a null value and a value not assignable to T
            // all give default(T).
            if (section == null || key == null)
            {
                return default(T);
            }
            object value = this[section, key];
            if (value == null)
            {
                return default(T);
            }
            System.Type vt = value.GetType();
            System.Type t = typeof(T);
            // The value is cast and never converted, so a stored string "5" read as int gives 0.
            if (vt.IsSubclassOf(t) || t.IsAssignableFrom(vt))
            {
                return (T)value;
            }
            return default(T);
        }

        /// <summary>
        /// Try to get a value with a specified section and key.
        /// </summary>
        /// <param name="section">The section key.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The string value.</param>
        /// <returns>True, get the value is success; false, failed.</returns>
        public bool TryGetValue<T>(string section, string key, out T value)
        {
            if (section == null || key == null)
            {
                value = default(T);
                return false;
            }
            object v = null;
            // False when the section or the key is missing.
            if (base.TryGetValue(section, key, out v))
            {
                if (v == null)
                {
                    value = default(T);
                }
                else
                {
                    System.Type vt = v.GetType();
                    System.Type t = typeof(T);
                    if (vt.IsSubclassOf(t) || t.IsAssignableFrom(vt))
                    {
                        value = (T)v;
                    }
                    else
                    {
                        value = default(T);
                    }
                }
                // True whenever the key exists, even when value ends up default(T) because the
                // stored value is null or of another type.
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
