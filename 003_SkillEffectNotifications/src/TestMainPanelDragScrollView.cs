using UnityEngine;

public class TestMainPanelDragScrollView : MonoBehaviour {

    /// <summary>
    /// Every BoxCollider child, including inactive ones, gets a UIDragScrollView pointing at this
    /// object's UIScrollView, so dragging on a button still scrolls the panel.
    /// </summary>
    void InitScrollView()
    {
        //해당 오브젝트에서 UIScrollView컴포넌트를 가져온다.
        UIScrollView sv = this.GetComponent<UIScrollView>();

        //하위 오브젝트에서 BoxCollider를 찾고
        BoxCollider[] colider_info_list = this.gameObject.GetComponentsInChildren<BoxCollider>(true);

        //해당 오브젝트에 UIScrollView를 이용한 스크롤을 시전
        foreach (var collider_info in colider_info_list)
        {
            if (null == collider_info.gameObject.GetComponent<UIDragScrollView>())
            {
                UIDragScrollView so_null = collider_info.gameObject.AddComponent<UIDragScrollView>();
                so_null.scrollView = sv;
            }
            else
            {
                UIDragScrollView so_info = collider_info.gameObject.GetComponent<UIDragScrollView>();
                // If the existing component points at another scroll view, a second component is
                // added rather than retargeting it. One with no scroll view is retargeted in place.
                if (null == so_info.scrollView)
                {
                    so_info.scrollView = sv;
                }
                else if (false == so_info.scrollView.Equals(sv))
                {
                    UIDragScrollView so = collider_info.gameObject.AddComponent<UIDragScrollView>();
                    so.scrollView = sv;
                }
            }


        }
    }

    /// <summary>
    /// Same as InitScrollView but for a subtree added later under _root. The scroll view still
    /// comes from this object, not from _root.
    /// </summary>
    void InitScrollView_Add(GameObject _root)
    {
        //해당 오브젝트에서 UIScrollView컴포넌트를 가져온다.
        UIScrollView sv = this.GetComponent<UIScrollView>();

        //하위 오브젝트에서 BoxCollider를 찾고
        BoxCollider[] colider_info_list = _root.GetComponentsInChildren<BoxCollider>(true);

        //해당 오브젝트에 UIScrollView를 이용한 스크롤을 시전
        foreach (var collider_info in colider_info_list)

        {
            if (null == collider_info.gameObject.GetComponent<UIDragScrollView>())
            {
                UIDragScrollView so_null = collider_info.gameObject.AddComponent<UIDragScrollView>();
                so_null.scrollView = sv;
            }
            else
            {
                UIDragScrollView so_info = collider_info.gameObject.GetComponent<UIDragScrollView>();
                // An existing component with no scroll view is retargeted in place instead of
                // getting a duplicate.
                if (null == so_info.scrollView)
                {
                    Debug.Log(so_info.gameObject.name);
                    so_info.scrollView = sv;
                }
                else if (false == so_info.scrollView.Equals(sv))
                {
                    UIDragScrollView so = collider_info.gameObject.AddComponent<UIDragScrollView>();
                    so.scrollView = sv;
                }

            }
        }
    }
}
