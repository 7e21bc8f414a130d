/*
 * Loads obstacle layouts from Resources in three tiers and spawns them as pooled objects. A sector
 * prefab lists descriptor positions, each descriptor prefab lists placeholders, and each
 * placeholder names an interactive object prefab. LoadSector caches all three tiers in
 * dictionaries, so each prefab is loaded once. InstantiateSector builds a sector root with one
 * holder per descriptor and pooled objects beneath, and RecycleSector takes such a tree apart.
 * Initialize must run before any load, and ShutDown drops the caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour
{
    //Resources Path
    private const string m_IObjPath = "zObstacles/IObjects/";
    private const string m_ObsDescriptorsPath = "zObstacles/ObsDescriptors/";
    private const string m_SectorsPath = "zObstacles/SectorsBaked/";

    private Dictionary<InteractiveObjType, GameObject> m_IObjList;
    private Dictionary<ObsDescType, GameObject> m_ObsList;
    private Dictionary<int, GameObject> m_SectorList;

    public void Initialize()
    {
        m_IObjList = new Dictionary<InteractiveObjType, GameObject>();
        m_ObsList = new Dictionary<ObsDescType, GameObject>();
        m_SectorList = new Dictionary<int, GameObject>();
    }

    IEnumerator LoadSector(int sectorid, bool OnBackground)
    {
        lock (m_SectorList)
        {
            // A sector already in the cache is not loaded again.
            if (m_SectorList.ContainsKey(sectorid)) yield break;
            m_SectorList.Add(sectorid, Resources.Load(m_SectorsPath + "sector" + sectorid) as GameObject);
            // With OnBackground, the coroutine waits a frame after each Resources.Load, spreading
            // the loads over frames.
            if (OnBackground) yield return new WaitForEndOfFrame();

            foreach (Transform t in m_SectorList[sectorid].transform)
            {
                ObsDescType dtype = t.GetComponent<ObstacleDescriptor>().m_ObsPrefabType;
                if (!m_ObsList.ContainsKey(dtype))
                {
                    // The enum value is concatenated into the path, so its name forms the prefab
                    // file name.
                    m_ObsList.Add(dtype, Resources.Load(m_ObsDescriptorsPath + dtype) as GameObject);
                    if (OnBackground) yield return new WaitForEndOfFrame();
                }

                foreach (Transform io in m_ObsList[dtype].transform)
                {
                    InteractiveObjType iotype = io.GetComponent<InteractiveObjPlaceholder>().m_IOPrefabType;
                    if (!m_IObjList.ContainsKey(iotype))
                    {
                        m_IObjList.Add(iotype, Resources.Load(m_IObjPath + iotype) as GameObject);
                        if (OnBackground) yield return new WaitForEndOfFrame();
                    }
                }
            }
        }
    }

    public IEnumerator InstantiateSector(int sectorid, Transform RelativeEnvironment,bool OnBackground)
    {
        yield return StartCoroutine(LoadSector(sectorid, OnBackground));

        GameObject SectorObj = new GameObject("MySector");

        foreach (Transform t in m_SectorList[sectorid].transform)
        {
            GameObject tempchild = new GameObject("TempChild");
            // The holder takes the child's pose while its new parent still sits at the origin.
            // Once the root is placed under the environment's Sector child below, that pose is
            // relative to the Sector child.
            tempchild.transform.position = t.position;
            tempchild.transform.rotation = t.rotation;

            tempchild.transform.parent = SectorObj.transform;
            ObsDescType dtype = t.GetComponent<ObstacleDescriptor>().m_ObsPrefabType;

            foreach (Transform io in m_ObsList[dtype].transform)
            {
                InteractiveObjType iotype = io.GetComponent<InteractiveObjPlaceholder>().m_IOPrefabType;
                if (!m_IObjList.ContainsKey(iotype)) yield break;

                GameObject iobject = ObjectPoolManager.CreatePooled(m_IObjList[iotype], Vector3.zero, Quaternion.identity);
                iobject.transform.parent = tempchild.transform;
                // Object poses are copied as local values, so they sit relative to the holder just
                // as in the descriptor prefab.
                iobject.transform.localPosition = io.localPosition;
                iobject.transform.localRotation = io.localRotation;
            }
        }

        SectorObj.transform.parent = RelativeEnvironment.FindChild("Sector");
        SectorObj.transform.localPosition = Vector3.zero;
        SectorObj.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Expects the layout built above: sector, then holders, then pooled objects. Only those
    /// objects go back to the pool; the rest is destroyed. Each holder is walked backwards,
    /// because the pool takes its objects out of it.
    /// </summary>
    public void RecycleSector(Transform T)
    {
        foreach (Transform ObjectDesc in T)
        {
            for (int i = ObjectDesc.childCount - 1; i >= 0; i--)
            {
                Transform obj = ObjectDesc.GetChild(i);
                if(obj != null) 
                {
                    ObjectPoolManager.DestroyPooled(obj.gameObject);
                }
            }
        }

        Destroy(T.gameObject);

    }

    public IEnumerator SingleRecycleDelayed(float time,GameObject obj)
    {
        yield return new WaitForSeconds(time);
        // The null check skips an object destroyed during the wait.
        if (obj != null) ObjectPoolManager.DestroyPooled(obj);
    }

    public void ShutDown()
    {
        m_IObjList = null;
        m_ObsList = null;
        m_SectorList = null;
    }
}
