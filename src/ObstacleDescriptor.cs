/*
 * Names the descriptor prefab this baked sector child stands for.
 */
using UnityEngine; 

public class ObstacleDescriptor : MonoBehaviour
{
    public ObsDescType m_ObsPrefabType;
}
