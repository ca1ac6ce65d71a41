/*
 * When the camera aspect times 100, rounded up, equals 75, sets the UISprite on this object to a
 * width of 970.
 */
using UnityEngine;

/// <summary>
/// Sets the resolution pad.
/// </summary>
public class SetResolution_PAD : MonoBehaviour
{
    const int pad_ratio = 75;

    UISprite sp;
    
    void Start()
    {
        if (Mathf.CeilToInt(UICamera.mainCamera.aspect * 100) == pad_ratio)
        {
            sp = GetComponent<UISprite>();
            sp.width = 970;
        }
    }
}
