/*
 * Sets the UILabel on this object at Start from a caption chosen by platform: caption_ios on
 * iPhone, caption_aos on Android and on every non-mobile platform. Other mobile platforms leave
 * the text unchanged.
 */
using UnityEngine;

public class CaptionController_Device : MonoBehaviour {

    public string caption_aos;
    public string caption_ios;

    UILabel label;

    void Awake()
    {
        label = this.GetComponent<UILabel>();
    }

    void Start () {

        if (label == null) return;

        if (Application.isMobilePlatform)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                label.text = Util.GetCaption(caption_aos);
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                label.text = Util.GetCaption(caption_ios);
            }
        }
        else
        {
            label.text = Util.GetCaption(caption_aos);
        }
	}
}
