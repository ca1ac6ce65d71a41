// Stand-in for NGUI's helpers and roots (NGUITools, RealTime, UICamera, UIRoot).
using System.Collections.Generic;
using UnityEngine;

static public class NGUITools
{
    static public void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }

    // The component on the object itself or on the nearest parent that has one.
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T comp = go.GetComponent<T>();
        for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent) comp = t.gameObject.GetComponent<T>();
        return comp;
    }
}

// Time that ignores Time.timeScale.
static public class RealTime
{
    static public float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    // The camera of the first enabled UICamera; none when no UICamera is enabled.
    static public Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; } }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }
}

public class UIRoot : MonoBehaviour
{
    // The height the UI is laid out for: NGUI's default manual height.
    public int activeHeight { get { return 720; } }
}
