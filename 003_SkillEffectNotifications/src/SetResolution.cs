/*
 * Adjusts a widget for one screen shape, detected when the camera aspect times one million,
 * rounded, equals resolution. On a match, an anchored UIWidget gets mScale and new anchors; an
 * unanchored object gets mPosition and mScale instead. On any other aspect nothing changes. Start
 * and Reset run the same steps, and Unity also calls Reset in the editor when the component is
 * added or reset.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    /** transform. */
    public Transform mTransform;
    /** position. */
    public Vector3 mPosition;
    /** scale. */
    public Vector3 mScale = Vector3.one;

    public TargetHorizon left;
    public float leftAnchor;
    public TargetHorizon right;
    public float rightAnchor;
    public TargetVertical bottom;
    public float buttonAnchor;
    public TargetVertical top;
    public float topAnchor;

    private bool isIPhoneX;

    public enum TargetVertical
    {
        Bottom, Center, Top
    }

    public enum TargetHorizon
    {
        Left, Center, Right
    }

    const int resolution = 461823;

    /** Start. */
    public void Start()
    {
        isIPhoneX = Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution;

        if(mTransform == null)
            mTransform = transform;

        SetItem();
    }

    public void Reset()
    {
        isIPhoneX = Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution;

        if (mTransform == null)
            mTransform = transform;

        SetItem();
    }

    void SetItem()
    {
        Vector3 orgPos = mTransform.localPosition;
        Vector3 orgScale = mTransform.localScale;

        if (isIPhoneX)
        {
            UIWidget widget = mTransform.GetComponent<UIWidget>();

            if (widget != null && widget.isAnchored)
            {
                mTransform.localScale = new Vector3(mScale.x, mScale.y, mScale.z);

                // Each side's enum index times 0.5 gives the relative anchor 0, 0.5 or 1; Right,
                // index 2, gives 1.0, and the stored value is added as the absolute offset.
                widget.leftAnchor.Set((int)left * 0.5f, leftAnchor);
                widget.rightAnchor.Set((int)right * 0.5f, rightAnchor);
                widget.bottomAnchor.Set((int)bottom * 0.5f, buttonAnchor);
                widget.topAnchor.Set((int)top * 0.5f, topAnchor);

                widget.UpdateAnchors();
            }
            else
            {
                mTransform.localPosition = new Vector3(mPosition.x, mPosition.y, mPosition.z);
                mTransform.localScale = new Vector3(mScale.x, mScale.y, mScale.z);
            }
        }
    }
}
