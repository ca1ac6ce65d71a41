/*
 * On the matching aspect, where the aspect times one million, rounded, equals resolution, Awake
 * replaces the UIPanel's clip region with center and size and repositions every child UIGrid,
 * inactive ones included. It also logs the grandparent's name.
 */
using UnityEngine;

public class SetResolution_Panel : MonoBehaviour
{
    const int resolution = 461823;
    private bool isIPhoneX;

    UIPanel panel;

    public Vector2 center;
    public Vector2 size; 

    private void Awake()
    {
        isIPhoneX = Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution;
        panel = GetComponent<UIPanel>();
        SetItem();
    }

    void SetItem()
    {
        if (isIPhoneX)
        {
            Debug.Log(gameObject.transform.parent.parent.gameObject.name);

            panel.baseClipRegion = new Vector4(center.x, center.y, size.x, size.y);

            UIGrid [] grids = GetComponentsInChildren<UIGrid>(true);

            for (int i = 0; i < grids.Length; i++)
            {
                grids[i].Reposition();
            }
        }
    }
}
