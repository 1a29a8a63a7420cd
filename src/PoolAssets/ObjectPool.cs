/*
 * Pools game objects in groups keyed by a prefab name. Each ObjectPool component caches its
 * object's components. PList holds one group's items and a first-in, first-out queue of the
 * positions of free items. PoolDict maps prefab names to PLists and routes add, recover and fetch
 * calls by each item's parentPrefabName. TypePool and StructPrefab are serializable settings: a
 * key name plus prefabs with counts.
 */
using System;
using UnityEngine;
namespace PoolAssets
{
    public class PList : System.Collections.Generic.List<ObjectPool>
    {
        /// <summary>
        /// Holds the positions of free items, handed out in the order they were freed; its count is
        /// the number of free items.
        /// </summary>
        System.Collections.Generic.Queue<int> indexers = new System.Collections.Generic.Queue<int>();
        public PList() { }
        public int NumFree()
        {
            return indexers.Count;
        }
        /// <summary>
        /// Queues the current Count before adding, so the new item's position is marked free. On an
        /// empty list, 0 is queued and the item is stored at 0.
        /// </summary>
        new public void Add(ObjectPool objpool)  // for init
        {
            indexers.Enqueue(Count);
            base.Add(objpool);
        }
        public void Recover(ObjectPool objectpool)
        {
            objectpool.gameObject.SetActive(false);
            // Queues the item's index field instead of searching the list, so index must equal the
            // item's position or GetFree will return a different object.
            indexers.Enqueue(objectpool.index);
        }
        public void RecoverAll()
        {
            int total = Count;
            indexers.Clear();
            for (int i = 0; i < total; i++)
            {
                indexers.Enqueue(i);
                this[i].gameObject.SetActive(false);
            }
        }
        public ObjectPool GetFree()
        {
            // Dequeue throws when nothing is free; GetObjectPool checks NumFree first to avoid
            // this.
            return this[indexers.Dequeue()];
        }
        public void InitIndexer()  // use this while init.
        {
            indexers.Clear();
            for (int i = 0, total = Count; i < total; i++)
            {
                indexers.Enqueue(i);
            }
        }
    }
    public class PoolDict : System.Collections.Generic.Dictionary<string, PList>
    {
        public PoolDict() { }
        public void InitIndexHolder()
        {
            foreach (var keyvalue in this)
            {
                PList plist = keyvalue.Value;
                plist.InitIndexer();
            }
        }
        public int NumFree(string prefabName)
        {
            return this[prefabName].NumFree();
        }
        new public void Add(ObjectPool objectpool)
        {
            // The prefab name must already have a PList entry; the indexer throws
            // KeyNotFoundException otherwise, and nothing here creates one.
            PList plist = base[objectpool.parentPrefabName];
            plist.Add(objectpool);
        }
        public void Recover(ObjectPool objectpool)
        {
            PList plist = this[objectpool.parentPrefabName];
            plist.Recover(objectpool);
        }
        public void RecoverAll()
        {
            foreach (var keyvalue in this)
                RecoverByKey(keyvalue.Key);
        }
        public void RecoverByKey(string prefabName)
        {
            PList plist = base[prefabName];
            plist.RecoverAll();
        }
        public ObjectPool GetObjectPool(string prefabName)
        {
            PList plist = this[prefabName];
            // When the group has no free item, this logs the prefab name and returns null instead
            // of throwing, so callers must check for null.
            if (plist.NumFree() <= 0)
            {
                Debug.Log("GetObjectPool: " + prefabName);
                return null;
            }
            return plist.GetFree();
        }
    }
    public class ObjectPool : MonoBehaviour
    {
        public int index;
        public string poolName;
        public string parentPrefabName;
        public UnityEngine.Transform parentInPool;
        public Transform Transform { set; get; }
        public GameObject GameObject { set; get; }
        public Collider2D Collider2D { private get; set; }
        public Rigidbody2D Rigidbody2D { private get; set; }
        public SpriteRenderer Renderer2D { private get; set; }
        public Collider Collider { private get; set; }
        public Rigidbody Rigidbody { private get; set; }
        public MonoBehaviour[] Scripts { private get; set; }
        public T GetCollider2D<T>() where T : Collider2D
        {
            return Collider2D as T;
        }
        public T GetCollider<T>() where T : Collider
        {
            return Collider as T;
        }
        public T GetScript<T>() where T : MonoBehaviour
        {
            // Scripts is filled only by SetInfo, so calling this before SetInfo throws. The first
            // component in GetComponents order that casts to T is returned.
            for (int i = 0, length = Scripts.Length; i < length; i++)
            {
                T t = Scripts[i] as T;
                if (t != null)
                    return t;
            }
            return null;
        }
        /// <summary>
        /// Looks up each component once. Missing components are stored as null, so the typed
        /// getters then return null.
        /// </summary>
        public void SetInfo(GameObject obj)
        {
            Transform = obj.transform;
            GameObject = obj;
            Collider2D = obj.GetComponent<Collider2D>();
            Renderer2D = obj.GetComponent<SpriteRenderer>();
            Rigidbody2D = obj.GetComponent<Rigidbody2D>();
            Collider = obj.GetComponent<Collider>();
            Rigidbody = obj.GetComponent<Rigidbody>();
            Scripts = obj.GetComponents<MonoBehaviour>();
        }
    }
    [Serializable]
    public class StructPrefab
    {
        public int total;
        public GameObject prefab;
    }
    [Serializable]
    public class TypePool
    {
        [HideInInspector] public Transform parent;
        [SerializeField] public string keyName;
        [SerializeField] public System.Collections.Generic.List<StructPrefab> lstPrefab;
        public TypePool()
        {
            // A new entry starts with an empty key and a usable list rather than null.
            keyName = string.Empty;
            lstPrefab = new System.Collections.Generic.List<StructPrefab>();
        }
    }
}
