/*
 * Sets the UILabel on this object to the caption for caption_id once at Start.
 */
using UnityEngine;

public class CaptionController : MonoBehaviour {

    public string caption_id; 

    UILabel label;

    void Awake()
    {
        label = this.GetComponent<UILabel>();
    }

    void Start () {

        if (label == null) return;

        label.text = Util.GetCaption(caption_id);
	}
	
}
