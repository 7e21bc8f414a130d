/*
 * Names the interactive object type to spawn at this descriptor child.
 */
using UnityEngine; 

public class InteractiveObjPlaceholder : MonoBehaviour
{
    public InteractiveObjType m_IOPrefabType; 
}
