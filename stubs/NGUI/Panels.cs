// Stand-in for NGUI's panels and scrolling (UIPanel, UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild): plain
// positions and clip offsets; a spring moves its panel each frame until it reaches the target.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public int depth;
    public int sortingOrder;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public OnClippingMoved onClipMove;
    Vector2 mClipOffset = Vector2.zero;
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    // Moving the clip calls onClipMove, as NGUI does.
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
            {
                mClipOffset = value;
                if (onClipMove != null) onClipMove(this);
            }
        }
    }

    // Rebuilds the draw calls; nothing is drawn here.
    public void Refresh() { }
}

public partial class UIScrollView : MonoBehaviour
{
    // Moves the content back to the start of its bounds; there are no widget bounds here, so nothing moves.
    public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        float delta = RealTime.deltaTime;
        Transform trans = transform;
        Vector3 before = trans.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * delta));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        trans.localPosition = after;

        // The clip moves the other way, so the content stays in place on screen while the panel moves.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 offset = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
        }
    }

    static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;

    void Start() { Recenter(); }

    // Centres the child nearest to the middle of the panel's clip region.
    public void Recenter()
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        Vector3 center = PanelCenter(panel);
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < min)
            {
                min = d;
                closest = t;
            }
        }
        if (closest != null) CenterOn(closest);
    }

    // Springs the panel so the target sits in the middle of the clip region, then calls onCenter.
    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel != null && target != null)
        {
            Vector3 offset = target.position - PanelCenter(panel);
            offset.z = 0f;
            SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength);
        }
        if (onCenter != null) onCenter(target != null ? target.gameObject : null);
    }

    static Vector3 PanelCenter(UIPanel panel)
    {
        if (panel == null) return Vector3.zero;
        Vector2 c = panel.clipOffset;
        return panel.transform.position + new Vector3(panel.baseClipRegion.x + c.x, panel.baseClipRegion.y + c.y, 0f);
    }
}
