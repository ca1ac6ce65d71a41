/*
 * Gives each BoxCollider's object under this object, or under a root passed in, a TestDragState
 * component, inactive children included. One is added only where the object has none yet, so
 * calling again adds nothing new.
 */
using UnityEngine;

public class TestMainPanelDragState : MonoBehaviour
{

    void InitScrollState()
    {
        //하위 오브젝트에서 BoxCollider를 찾고
        BoxCollider[] colider_info_list = this.gameObject.GetComponentsInChildren<BoxCollider>(true);

        foreach (var collider_info in colider_info_list)
        {
            if (null == collider_info.gameObject.GetComponent<TestDragState>())
            {
                collider_info.gameObject.AddComponent<TestDragState>();
            }
        }
    }

    /// <summary>
    /// Works like InitScrollState, but on the hierarchy under _root instead of this object.
    /// </summary>
    void InitScrollState_Add(GameObject _root)
    {
        //하위 오브젝트에서 BoxCollider를 찾고
        BoxCollider[] colider_info_list = _root.GetComponentsInChildren<BoxCollider>(true);

        foreach (var collider_info in colider_info_list)
        {
            if (null == collider_info.gameObject.GetComponent<TestDragState>())
            {
                collider_info.gameObject.AddComponent<TestDragState>();
            }
        }
    }
}
