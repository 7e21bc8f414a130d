using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the instances made from each prefab: CreatePooled reuses an inactive one (sending it Start again) or instantiates a new one,
/// DestroyPooled deactivates it and keeps it under the pool for reuse, SendPoolToTrash hands a prefab's instances to the trash, which
/// empties them over time.
/// </summary>
public class ObjectPoolManager : MonoBehaviour {
	private static ObjectPoolManager inner_instance;
	
	public ObjectPoolTrash m_trash;
	
	private Dictionary<GameObject, List<GameObject>> m_Pools = new Dictionary<GameObject, List<GameObject>>();
	
	public static ObjectPoolManager Instance {
		get {
			if (inner_instance == null){
				inner_instance = new GameObject("OBJECT POOL MANAGER").AddComponent<ObjectPoolManager>();
			}
			return inner_instance;
		}
	}
	
	void Awake () {
		m_trash = new GameObject("OBJECT POOL TRASH").AddComponent<ObjectPoolTrash>();
		m_trash.transform.parent = transform;
	}
	
	public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation){
		List<GameObject> pool;
		if (!Instance.m_Pools.TryGetValue(prefab, out pool)){
			pool = new List<GameObject>();
			Instance.m_Pools.Add(prefab, pool);
		}
		pool.RemoveAll(obj => obj == null);
		
		foreach (GameObject obj in pool){
			if (!obj.activeSelf){
				obj.transform.parent = null;
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.SetActiveRecursively(true);
				// A reused instance starts again, so its scripts reset themselves in Start.
				obj.BroadcastMessage("Start", SendMessageOptions.DontRequireReceiver);
				return obj;
			}
		}
		
		GameObject created = (GameObject)Instantiate(prefab, position, rotation);
		pool.Add(created);
		return created;
	}
	
	public static void DestroyPooled(GameObject obj){
		if (obj != null){
			obj.SetActive(false);
			obj.transform.parent = Instance.transform;
		}
	}
	
	public static void DestroyPooled(GameObject obj, float delay){
		Instance.StartCoroutine(Instance.DestroyPooledAfter(obj, delay));
	}
	
	private IEnumerator DestroyPooledAfter(GameObject obj, float delay){
		yield return new WaitForSeconds(delay);
		DestroyPooled(obj);
	}
	
	public IEnumerator SendPoolToTrash(GameObject prefab){
		List<GameObject> pool;
		if (prefab == null || !m_Pools.TryGetValue(prefab, out pool)){
			yield break;
		}
		m_Pools.Remove(prefab);
		
		foreach (GameObject obj in pool){
			if (obj == null) continue;
			obj.SetActive(false);
			m_trash.AddGameObjectToTrash(obj.transform);
			yield return null;
		}
	}
}
