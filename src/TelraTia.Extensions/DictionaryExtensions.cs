/*
 * Reads one key of a string-keyed object dictionary without throwing: each method checks for a
 * null dictionary and a missing key, then casts, type-tests or compares what it finds.
 */
using System.Collections.Generic;

namespace TelraTia.Extensions
{
    /// <summary>Typed reads of parameter dictionaries; a null dictionary or a missing key gives the default.</summary>
    public static class DictionaryExtensions
    {
        public static T GetOrNull<T>(this Dictionary<string, object> dictionary, string key) where T : class
        {
            object value;
            // A value of another type also gives null, since as does not throw.
            return dictionary != null && dictionary.TryGetValue(key, out value) ? value as T : null;
        }

        public static T GetOrDefault<T>(this Dictionary<string, object> dictionary, string key)
        {
            object value;
            // A stored null or another type gives default(T): a boxed int 3 read as long gives 0.
            return dictionary != null && dictionary.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        public static bool ValueEquals(this Dictionary<string, object> dictionary, string key, object expected)
        {
            object value;
            // The static object.Equals lets a stored null match an expected null.
            return dictionary != null && dictionary.TryGetValue(key, out value) && Equals(value, expected);
        }
    }
}
