// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UILabel, UITexture, UIAtlas): they hold what the scripts set; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    public bool isAnchored
    {
        get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
    }

    // Anchors all four sides to the target's edges with the given pixel offsets.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        leftAnchor.Set(0f, left);
        rightAnchor.Set(1f, right);
        bottomAnchor.Set(0f, bottom);
        topAnchor.Set(1f, top);
    }

    // Anchors position the rectangle on screen; with nothing drawn there is nothing to update.
    public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public partial class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
    public Font trueTypeFont;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour { }
