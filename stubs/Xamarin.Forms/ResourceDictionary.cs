// Stand-in for Xamarin.Forms (not the real product): plain, no drawing; see README.md.
using System.Collections;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        public object this[string key]
        {
            get => _items[key];
            set => _items[key] = value;
        }

        // An implicit style: it stands under its target type's full name.
        public void Add(Style implicitStyle) => _items[implicitStyle.TargetType.FullName] = implicitStyle;

        /// <summary>
        /// Overwrites a key that is already present, here and in Add(Style) above, unlike
        /// Xamarin.Forms, which throws ArgumentException for a repeated key.
        /// </summary>
        public void Add(string key, object value) => _items[key] = value;

        public bool ContainsKey(string key) => _items.ContainsKey(key);

        public bool Remove(string key) => _items.Remove(key);

        public bool TryGetValue(string key, out object value) => _items.TryGetValue(key, out value);

        public ICollection<string> Keys => _items.Keys;
        public ICollection<object> Values => _items.Values;
        public int Count => _items.Count;
        public bool IsReadOnly => false;

        public void Add(KeyValuePair<string, object> item) => _items[item.Key] = item.Value;

        public void Clear() => _items.Clear();

        public bool Contains(KeyValuePair<string, object> item) => ((IDictionary<string, object>)_items).Contains(item);

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((IDictionary<string, object>)_items).CopyTo(array, arrayIndex);

        public bool Remove(KeyValuePair<string, object> item) => _items.Remove(item.Key);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
