/*
 * Applies a stored local position, rotation and scale to a child transform. Awake resets the first
 * child to the default values. SetChildTransformController picks the first lsTranInfo entry whose
 * name occurs in the child's name and falls back to the defaults when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChildTransformController : MonoBehaviour {

    [System.Serializable]
    public class ChildInfo
    {
        public string name;
        public Vector3 localPosition;
        public Vector3 localRotation;
        public Vector3 localScale;
        
    }

    public Vector3 defalutLocalPosition;
    public Vector3 defalutLocalRotation;
    /// <summary>
    /// Scale defaults to one so that an unconfigured component does not shrink the child to zero;
    /// rotations are stored as Euler degrees.
    /// </summary>
    public Vector3 defalutLocalScale = Vector3.one;

    public List<ChildInfo> lsTranInfo;

    Transform tran;

    void Awake()
    {
        tran = gameObject.transform;

        SetChildTransformController(null);
    }

    public void SetChildTransformController(GameObject _child)
    {
        if (_child == null)
        {
            if(tran.childCount > 0 )
            {
                tran.GetChild(0).localScale = defalutLocalScale;
                tran.GetChild(0).localRotation =Quaternion.Euler(defalutLocalRotation);
                tran.GetChild(0).localPosition = defalutLocalPosition;
            }

            return;
        }

        string childName = _child.name;

        Transform childTran = _child.transform;
        // Matching is by substring in list order. For example, an entry "Gun" matches a child
        // named "Gun_01", and an earlier matching entry wins over a later one.
        ChildInfo childInfo = lsTranInfo.Find(p => childName.Contains(p.name));
        if(childInfo == null)
        {
            // Values are applied only when this object already has a child; the object passed in
            // does not have to be that child.
            if (tran.childCount > 0)
            {
                childTran.localScale = defalutLocalScale;
                childTran.localRotation = Quaternion.Euler(defalutLocalRotation);
                childTran.localPosition = defalutLocalPosition;
            }
        }
        else
        {
            if (tran.childCount > 0)
            {
                childTran.localScale = childInfo.localScale;
                childTran.localRotation = Quaternion.Euler(childInfo.localRotation);
                childTran.localPosition = childInfo.localPosition;
            }
        }
        
    }
}
