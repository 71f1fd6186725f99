using System.Collections;
using System.Collections.Generic;

namespace Containers
{
    /// <summary>
    /// A dictionary that keeps a list of values under each key. The indexer gives the list of a key,
    /// or null when the key holds nothing.
    /// </summary>
    public class MultiDictionary<TKey, TValue>
    {
        private Dictionary<TKey, ArrayList> _lists = new Dictionary<TKey, ArrayList>();

        public ArrayList this[TKey key]
        {
            get
            {
                ArrayList list;
                _lists.TryGetValue(key, out list);
                return list;
            }
        }

        public void Add(TKey key, TValue value)
        {
            ArrayList list;
            if (!_lists.TryGetValue(key, out list))
            {
                list = new ArrayList();
                _lists.Add(key, list);
            }
            list.Add(value);
        }

        public void AddAll(MultiDictionary<TKey, TValue> other)
        {
            foreach (KeyValuePair<TKey, ArrayList> pair in other._lists)
            {
                for (int i = 0; i < pair.Value.Count; ++i)
                {
                    Add(pair.Key, (TValue)pair.Value[i]);
                }
            }
        }

        public bool Contains(TKey key)
        {
            return _lists.ContainsKey(key);
        }

        public void Delete(TKey key)
        {
            _lists.Remove(key);
        }

        /// <summary>
        /// Removes one value; a key left without values is removed too.
        /// </summary>
        public void Delete(TKey key, TValue value)
        {
            ArrayList list;
            if (_lists.TryGetValue(key, out list))
            {
                list.Remove(value);
                if (list.Count == 0)
                {
                    _lists.Remove(key);
                }
            }
        }

        public void Clear()
        {
            _lists.Clear();
        }

        public IEnumerator<TKey> GetKeyEnumerator()
        {
            return _lists.Keys.GetEnumerator();
        }
    }
}
