/*
 * Culls the children of a vertical NGUI grid during scrolling. Only children whose local y lies
 * inside a window derived from the parent panel's offset stay active. Awake finds the enclosing
 * panel and hooks its clip-move callback so every scroll step re-runs Cull. SetCull lets other
 * code force the same pass.
 */
using UnityEngine;

public class GridCullContorller : MonoBehaviour {
    private Transform mTrans;
    public UIScrollView mScroll;
    public UIPanel mPanel;

    public int minIndex;
    public int maxIndex;
    public float min;
    public float max;

    public int itemSize = 260;
    public int itemCount = 6;


    void Awake( ) {
        mTrans = transform;
        // The panel and scroll view are searched from the parents, so this component must sit
        // under a UIPanel; the clip-move hook is only installed when that panel also carries a
        // UIScrollView.
        mPanel = NGUITools.FindInParents<UIPanel>( gameObject );
        mScroll = mPanel.GetComponent<UIScrollView>( );
        if( mScroll != null )
            mScroll.GetComponent<UIPanel>( ).onClipMove = OnMove;
    }

    public void SetCull( ) {
        Cull( );
    }

    void OnMove(UIPanel panel ) {
        Cull( );
    }

    void Cull( ) {
        // With the defaults (260, 6) and 10 children, SliceSize is -1560 and SliceSize2 is -2600 +
        // 1560 = -1040.
        float SliceSize = -( itemSize * itemCount );
        float SliceSize2 = -( itemSize * mTrans.childCount ) + ( itemSize * itemCount );

        float panelSpace = itemSize * 2;
        float Space = -( itemSize * itemCount ) - itemSize;
        // At panel y 0 the window is min -1820 and max 520, so a child at y -1800 stays active and
        // one at -1900 is hidden.
        min = Space - mPanel.transform.localPosition.y;
        max = panelSpace - mPanel.transform.localPosition.y;

        // The window is clamped so min never rises above SliceSize and max never drops below
        // SliceSize2.
        if( min > SliceSize ) min = SliceSize;
        if( max < SliceSize2 ) max = SliceSize2;

        for( int i = 0, imax = mTrans.childCount; i < imax; ++i ) {
            Transform t = mTrans.GetChild( i );
            if( t != null ) {
                // The lower bound is exclusive and the upper bound inclusive, so a child exactly
                // at max is shown.
                if( t.localPosition.y > min &&
                    t.localPosition.y <= max ) {
                    NGUITools.SetActive( t.gameObject, true );
                }
                else {
                    NGUITools.SetActive( t.gameObject, false );
                }
            }
        }
    }
}
