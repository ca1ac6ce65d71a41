/*
 * In Awake, sizes the UIWidget to xSize on the matching aspect and to orgSize otherwise; each
 * float is truncated to an int, so 100.9 becomes 100.
 */
using UnityEngine;

/// <summary>
/// Sets the resolution texture.
/// </summary>
public class SetResolution_Texture : MonoBehaviour
{
    const int resolution = 461823;

    public Vector2 orgSize;
    public Vector2 xSize;

    UIWidget widget;

    void Awake()
    {
        widget = GetComponent<UIWidget>();

        if(Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution)
        {
            widget.width = (int)xSize.x;
            widget.height = (int)xSize.y;
        }        
        else
        {
            widget.width = (int)orgSize.x;
            widget.height = (int)orgSize.y;
        }
    }
}
