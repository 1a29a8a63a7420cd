using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Linq.Expressions;

namespace PoolAssets
{
	/// <summary>
	/// Object pooling.
	/// Khởi tạo và Quản lý một nhóm object chạy lệnh
	/// </summary>
	public class Pools : TSingleton<Pools>
	{
		/// <summary>
		/// Guards Init so repeated calls (Awake, then any explicit call) build the pool objects
		/// only once.
		/// </summary>
		bool m_Initialized;
		[HideInInspector]
		public List<TypePool> lstTypeOfPool = new List<TypePool>(); // kiểu pool

		private PoolDict m_Pools = new PoolDict();

		public override void Awake ()
		{
            Debug.Log("Enter here...");
            base.Awake ();
			Init ();
		}

		/// <summary>
		/// Merge node from asset to lstTypeOfPool
		/// </summary>
		/// <param name="list">List.</param>
		public void Merge(List<TypePool> list)
		{
			// Builds a new list, so lists merged after Init has run get no pooled objects until
			// Init runs again, and Init returns early once it has run.
			lstTypeOfPool = lstTypeOfPool.Concat (list).ToList ();
		}

		/// <summary>
		/// 	Despawn everything of this prefab.
		/// </summary>
		/// <param name="prefabName">Prefab name.</param>
		public void Despawn (string prefabName)
		{
			// The indexer throws KeyNotFoundException for a prefab name that Init never
			// registered.
			PList lst = m_Pools [prefabName];
			lst.RecoverAll ();
		}

		/// <summary>
		/// 	Despawns everything.
		/// </summary>
		public void DespawnAll ()
		{
			// Despawn only recovers objects in each list and never adds or removes keys, so
			// iterating the dictionary here does not modify it.
			foreach (KeyValuePair<string, PList> keyValue in m_Pools)
			{
				Despawn (keyValue.Key);
			}
		}

		/// <summary>
		/// Linear scan over every pool; the first prefab whose name matches wins, so duplicate
		/// names across pools resolve to the earliest pool in the list.
		/// </summary>
		public GameObject Search(string prefabName)
		{
			var lengthOfPool = lstTypeOfPool.Count;
			for (int i = 0; i < lengthOfPool; i++)
			{
				var Pool = lstTypeOfPool[i];
				var lengthOfPrefab = Pool.lstPrefab.Count;
				for (int j = 0; j < lengthOfPrefab; j++)
				{
					// Assumes every TypePool has a non-null lstPrefab; Init checks for null, this
					// loop does not.
					if (Pool.lstPrefab[j].prefab.name == prefabName)
					{
						return Pool.lstPrefab[j].prefab;
					}
				}
			}
			return null;
		}
		#region Init
		/// <summary>
		/// Init with all null node and add more GameObject to their
		/// </summary>
		public void Init ()
		{
			if (m_Initialized)
				return;

			// Prefab names are the dictionary keys, so a prefab listed in two pools is created
			// only under the first pool that names it.
			var lengthOfPool = lstTypeOfPool.Count;
			for (int i = 0; i < lengthOfPool; i++)
			{
				var Pool = lstTypeOfPool[i];

				//Khoi tao
				if (Pool.lstPrefab != null)
				{
					var lengthOfPrefab = Pool.lstPrefab.Count;
					for (int j = 0; j < lengthOfPrefab; j++)
					{
						var prefabName = Pool.lstPrefab[j].prefab.name;
						// Skipping names already present keeps one list per prefab name, since
						// Dictionary.Add would throw on a duplicate key.
						if (!m_Pools.ContainsKey (prefabName)) 
						{
							// create object pool
							PList objectPool = new PList();

							//Init object
							var totalOfPrefab = Pool.lstPrefab[j].total;
							var pref = Pool.lstPrefab [j].prefab;
							// Create game object to save in Pool
							var groupName = pref.name + "Pool("+totalOfPrefab+")";
							var emptyObjHandler = new GameObject (groupName);
							// Pool.parent is overwritten by each prefab, so after the loop it
							// points at the holder of the last new prefab in that pool.
							Pool.parent = emptyObjHandler.transform;
							emptyObjHandler.transform.parent = this.transform;
							for (int k = 0; k < totalOfPrefab; k++)
							{
								var itemObject = createObjectPool (pref, emptyObjHandler.transform);
								itemObject.parentPrefabName = pref.name;
								itemObject.poolName = Pool.keyName;
								// Index is the position in the list at creation, which Spawn
								// continues from when the pool grows.
								itemObject.index = k;
								itemObject.gameObject.SetActive (false);
								//Add Object to List
								objectPool.Add (itemObject);
							}
							// dump data prefab to object pool list.
							m_Pools.Add (prefabName, objectPool);
						}
					}
				}
			}
			m_Initialized = true;
		}
		#endregion

		/// <summary>
		/// Wait the given time, then return the object to its pool.
		/// </summary>
		/// <param name="objpool">Object to return.</param>
		/// <param name="time">Delay in seconds.</param>
		IEnumerator despawnWithTime(ObjectPool objpool, float time)
		{
			// A time of 0 still waits until the next frame before recovery.
			yield return new WaitForSeconds (time);
			string key = objpool.parentPrefabName;
			// Reparenting back under the pool holder undoes any reparenting done while the object
			// was in use.
			objpool.transform.parent = objpool.parentInPool;
			// Uses parentPrefabName, not the object's current name, because Instantiate gives
			// clones a "(Clone)" suffix.
			m_Pools [key].Recover(objpool);
		}

		public void Despawn(ObjectPool objpool, float time)
		{
			StartCoroutine (despawnWithTime(objpool, time));
		}

		/// <summary>
		/// Objects without an ObjectPool component are only logged, not destroyed.
		/// </summary>
		public void Despawn(Transform transf, float time = 0)
		{
			var objpool = transf.GetComponent<ObjectPool> ();
			if (objpool == null) {
				Debug.Log ("This object not belong to objectpool:" + transf.name);
				return;
			}
			StartCoroutine (despawnWithTime(objpool, time));
		}

		/// <summary>
		/// Search Type Pool from Key
		/// </summary>
		/// <param name="key">Key.</param>
		/// <returns>TypePool node or null</returns>
		private TypePool searchPoolByKey(string key)
		{
			for (int i = 0; i < lstTypeOfPool.Count; i++)
			{
				if (lstTypeOfPool[i].keyName == key)
				{
					return lstTypeOfPool[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the prefabs by key.
		/// </summary>
		/// <returns>The prefabs.</returns>
		public List<GameObject> GetPrefabs(string keyName)
		{
			List<GameObject> prefabs = new List<GameObject>();
			var lengthOfPool = lstTypeOfPool.Count;
			for (int i = 0; i < lengthOfPool; i++)
			{
				TypePool pool = lstTypeOfPool[i];
				if (pool.keyName == keyName)
				{
					var lengthOfPrefab = pool.lstPrefab.Count;
					for (int j = 0; j < lengthOfPrefab; j++)
					{
						prefabs.Add(pool.lstPrefab[j].prefab);
					}
					break;
				}
			}
			return prefabs;
		}

		/// <summary>
		/// Get all prefabs.
		/// </summary>
		/// <returns>All prefabs.</returns>
		public List<GameObject> GetAllPrefabs()
		{
			List<GameObject> prefabs = new List<GameObject>();
			var lengthOfPool = lstTypeOfPool.Count;
			for (int i = 0; i < lengthOfPool; i++)
			{
				List<StructPrefab> lstStructPrefab = lstTypeOfPool[i].lstPrefab;
				var lengthOfprefab = lstStructPrefab.Count;
				for (int j = 0; j < lengthOfprefab; j++)
				{
					prefabs.Add (lstStructPrefab[j].prefab);
				}
			}
			return prefabs;
		}

		/// <summary>
		/// 	Clone a prefab then dump it to node pool
		/// </summary>
		/// <returns>The object pool.</returns>
		/// <param name="fromPrefab">From prefab.</param>
		/// <param name="parent">Parent.</param>
		private ObjectPool createObjectPool(GameObject fromPrefab, Transform parent)
		{
			// Instantiate before parenting, so the clone starts at the prefab's own transform and
			// then moves under the holder.
			GameObject insObject = GameObject.Instantiate (fromPrefab);
			ObjectPool objPool = insObject.GetComponent<ObjectPool> ();
			if (objPool == null) {
				objPool = insObject.AddComponent<ObjectPool> ();
			}
			// Recorded so a later despawn can move the object back under its holder.
			objPool.parentInPool = parent;

			insObject.transform.parent = parent;
			insObject.SetActive (false);
			objPool.SetInfo (insObject);
			return objPool;
		}

		/// <summary>
		/// Spawn the specified prefabName, pos and isActive.
		/// </summary>
		/// <param name="prefabName">Prefab name.</param>
		/// <param name="pos">Position.</param>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public ObjectPool Spawn(string prefabName, Vector3 pos, bool isActive = true)
		{
			ObjectPool objPool = Spawn (prefabName, isActive);
			objPool.Transform.position = pos;
			return objPool;
		}

		/// <summary>
		/// Return a dump node
		/// </summary>
		/// <param name="prefabName">key</param>
		/// <return>ObjectPool instance.</return>
		/// <param name="isActive">If set to <c>true</c> is active.</param>
		public ObjectPool Spawn(string prefabName, bool isActive = true)
		{
			var lisPool = m_Pools [prefabName];
			// When every object is taken the pool grows by one, cloned from the first entry rather
			// than the original prefab, so a changed first entry is copied as it stands.
			if(lisPool.NumFree() <= 0)
			{
				// With no first entry (total 0 in the asset) the prefab itself is cloned, under this
				// object.
				ObjectPool first = lisPool.Count > 0 ? lisPool [0] : null;
				ObjectPool itemObject = first != null ? createObjectPool (first.gameObject, first.parentInPool)
					: createObjectPool (Search (prefabName), this.transform);
				itemObject.parentPrefabName = prefabName;
				itemObject.poolName = first != null ? first.poolName : string.Empty;
				// New index equals the count before Add, for example 20 when the pool had 20
				// objects.
				itemObject.index = lisPool.Count;
				itemObject.gameObject.SetActive (false);
				lisPool.Add (itemObject);
			}
			var objPool = lisPool.GetFree ();
			objPool.gameObject.SetActive (isActive);
			return objPool;
		}

		public GameObject SpawnGameObject(string prefabName)
		{
			// Always spawns active, because of the default isActive.
			var objPool = Spawn (prefabName);
			return objPool.gameObject;
		}

		public Transform SpawnTransform(string prefabName)
		{
			var objPool = Spawn (prefabName);
			return objPool.transform;
		}

		public override void OnDestroy ()
		{
            Debug.Log("OnDestroy");
            base.OnDestroy ();
			//Destroy cac child
			for (int i = this.transform.childCount - 1; i >= 0; i--) {
				Transform child = this.transform.GetChild (i);
				Destroy (child.gameObject);
			}
		}
	}
}
