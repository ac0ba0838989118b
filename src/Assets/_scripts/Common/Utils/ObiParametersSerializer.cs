/*
 * Two IDictionary wrappers let Unity save dictionary contents, because each copies its entries
 * into serializable lists in OnBeforeSerialize and rebuilds the dictionary from those lists in
 * OnAfterDeserialize. SerializableDictionary stores one list of key-value pair objects and keeps
 * the last value on duplicate keys. SerializeDictionary stores parallel key and value lists,
 * accepts a custom key comparer, and throws on duplicate keys. Between these callbacks the live
 * data is only in the dictionary, and the lists are stale mirrors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using Obi;

namespace Assets.tellador.CommonTools.Utils
{
    #region FRONT
    /// <summary>
    /// The live data sits in the public Dictionary field; keyValuePairs is refreshed from it before
    /// every save and read back after every load.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        /// <summary>
        /// A plain class with public fields, so Unity's serializer can store each pair. Inside this
        /// class the bare name KeyValuePair means this type, while KeyValuePair&lt;TKey, TValue&gt;
        /// still means the standard struct.
        /// </summary>
        [Serializable]
        public class KeyValuePair
        {
            [SerializeField]
            public TKey Key;

            [SerializeField]
            public TValue Value;

            public KeyValuePair(TKey key, TValue value)
            {
                Key = key;
                Value = value;
            }
        }

        // saved in the serialized file
        [SerializeField]
        public TKey defaultKey;

        [SerializeField]
        public List<KeyValuePair> keyValuePairs = new List<KeyValuePair>();

        /// <summary>
        /// Public and replaceable, even with null: Count, the indexer, Keys and Values check for
        /// null, while the other members use it directly.
        /// </summary>
        public Dictionary<TKey, TValue> Dictionary = new Dictionary<TKey, TValue>();

        /// <summary>
        /// The list is cleared and rebuilt on every save, so its order follows the dictionary's
        /// enumeration order.
        /// </summary>
        public void OnBeforeSerialize()
        {
            keyValuePairs.Clear();
            foreach (var item in Dictionary)
            {
                keyValuePairs.Add(new KeyValuePair(item.Key, item.Value));
            }
        }

        /// <summary>
        /// The loop assigns through the indexer, so duplicate keys in the saved list do not throw:
        /// pairs (a,1),(a,2) load as a→2.
        /// </summary>
        public void OnAfterDeserialize()
        {
            Dictionary.Clear();
            for (var i = 0; i < keyValuePairs.Count; ++i)
            {
                Dictionary[keyValuePairs[i].Key] = keyValuePairs[i].Value;
            }
        }

        #region IDictionary<TKey,TValue> Interface...
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return Dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Throws ArgumentException if the key is already present, unlike the indexer setter, which
        /// overwrites.
        /// </summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Dictionary.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            Dictionary.Clear();
        }

        /// <summary>
        /// Matches on both key and value, using the default equality for the value.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return Dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
        }

        /// <summary>
        /// Removes by key alone, so a pair whose value differs from the stored one still removes
        /// that key.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return Dictionary.Remove(item.Key);
        }

        public int Count {
            get { return Dictionary == null ? 0 : Dictionary.Count; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            Dictionary.Add(key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return Dictionary.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            return Dictionary.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return Dictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// A missing dictionary reads like a missing key, throwing KeyNotFoundException, while
        /// writing creates the dictionary on demand.
        /// </summary>
        public TValue this[TKey key] {
            get {
                if (Dictionary == null) {
                    throw new KeyNotFoundException();
                }

                return Dictionary[key];
            }
            set {
                if (Dictionary == null)
                    Dictionary = new Dictionary<TKey, TValue>();
                Dictionary[key] = value;
            }
        }

        /// <summary>
        /// Returns the dictionary's live key collection, which reflects later adds and removes.
        /// </summary>
        public ICollection<TKey> Keys {
            get {
                if (Dictionary == null)
                    Dictionary = new Dictionary<TKey, TValue>();
                return Dictionary.Keys;
            }
        }

        public ICollection<TValue> Values {
            get {
                if (Dictionary == null)
                    Dictionary = new Dictionary<TKey, TValue>();
                return Dictionary.Values;
            }
        }
        #endregion
    }
    #endregion

    #region Exemple pour Obi
    // elle est necessaire pour serializer le Dictionnary, voir https://docs.unity3d.com/Manual/script-Serialization.html
    [Serializable]
    public class SerializeDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Backing store that MyDictionary creates lazily with _comparer; Unity saves only the
        /// _keys and _values lists.
        /// </summary>
        private Dictionary<TKey, TValue> _dictionary;
        /// <summary>
        /// Used only when the MyDictionary getter creates a dictionary; the fallback dictionaries
        /// in the indexer, Keys and Values use default equality instead.
        /// </summary>
        private IEqualityComparer<TKey> _comparer;

        // saved in the serialized file
        public List<TKey> _keys = new List<TKey>();

        /// <summary>
        /// Must stay index-aligned with _keys: _values[i] belongs to _keys[i].
        /// </summary>
        public List<TValue> _values = new List<TValue>();

        // exposed to the user code
        public Dictionary<TKey, TValue> MyDictionary
        {
            get
            {
                // The getter never returns null: if the field is null, for example after the
                // setter was given null, it creates an empty dictionary with _comparer.
                return _dictionary == null ? (_dictionary = new Dictionary<TKey, TValue>(_comparer)) : _dictionary;
            }
            set
            {
                // Accepts any dictionary, including one with another comparer, which then replaces
                // the current contents entirely.
                _dictionary = value;
            }
        }

        #region AJOUT

        public SerializeDictionary()
        {
            _keys = new List<TKey>();
            _values = new List<TValue>();
            _comparer = EqualityComparer<TKey>.Default;  // this two line are like a rest on the object Tkey 
            MyDictionary = new Dictionary<TKey, TValue>(_comparer);
        }


        /// <summary>
        /// The key and value lists come from the field initializers here; a null comparer makes
        /// Dictionary fall back to default equality.
        /// </summary>
        public SerializeDictionary(IEqualityComparer<TKey> comparer)
        {
            _comparer = comparer;
            MyDictionary = new Dictionary<TKey, TValue>(_comparer);
        }
        #endregion
        #region ISerializationCallbackReceiver Interface...
        /// <summary>
        /// Keys and values are appended in the same pass, which is what keeps the two lists
        /// index-aligned.
        /// </summary>
        public void OnBeforeSerialize()
        {
            _keys.Clear();
            _values.Clear();

            foreach (var item in MyDictionary)
            {
                _keys.Add(item.Key);
                _values.Add(item.Value);
            }
        }


        /// <summary>
        /// Only the first min(key count, value count) entries are restored: with 3 keys and 2
        /// values the third key is dropped. A duplicate key throws from Add.
        /// </summary>
        public void OnAfterDeserialize()
        {
            MyDictionary.Clear();

            for (int i = 0; i != Math.Min(_keys.Count, _values.Count); i++)
            {
                MyDictionary.Add(_keys[i], _values[i]);
            }
        }
        #endregion
        #region IDictionary<TKey,TValue> Interface...
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return MyDictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            MyDictionary.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            MyDictionary.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return MyDictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
        }

        /// <summary>
        /// Removes by key alone, so the value in the argument is not compared.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            return MyDictionary.Remove(item.Key);
        }

        public int Count
        {
            get { return MyDictionary == null ? 0 : MyDictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Throws ArgumentException on a duplicate key, unlike the indexer setter.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            MyDictionary.Add(key, value);
        }

        public bool ContainsKey(TKey key)
        {
            return MyDictionary.ContainsKey(key);
        }

        public bool Remove(TKey key)
        {
            return MyDictionary.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return MyDictionary.TryGetValue(key, out value);
        }

        public TValue this[TKey key]
        {
            get
            {
                if (MyDictionary == null)
                {
                    throw new KeyNotFoundException();
                }

                return MyDictionary[key];
            }
            set
            {
                if (MyDictionary == null)
                    MyDictionary = new Dictionary<TKey, TValue>();
                MyDictionary[key] = value;
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                if (MyDictionary == null)
                    MyDictionary = new Dictionary<TKey, TValue>();
                return MyDictionary.Keys;
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                if (MyDictionary == null)
                    MyDictionary = new Dictionary<TKey, TValue>();
                return MyDictionary.Values;
            }
        }
        #endregion




    }
    #endregion
}
