/*
 * Base class for NGUI pages stacked by a page number. Awake loads an optional model prefab from
 * Resources into the page's first child and shrinks that child for one screen aspect. Setting
 * PageCount moves every panel, sprite mask, animation, Spine skeleton and particle renderer into a
 * band of 100 depth units per page, so higher pages draw on top. Subclasses override Open, Close,
 * Refresh and PageRefresh. NextPage and PreviousPage chain pages by hiding one and showing
 * another.
 */
using UnityEngine;

public class PageController : MonoBehaviour {
    public int priority;
    /// <summary>
    /// Stacking level of the page; change it through PageCount so the sort orders are recomputed.
    /// </summary>
    [SerializeField] private int pageCount;
    public bool needBack;
    public bool isLinkPage;
    public float addZ;
    public int addDepth;
    public bool anchor_bottom = false;

    /// <summary> 창이 닫힐 때 실행할 델리게이트 </summary>
    public DelegateClose closeDele;
    /// <summary>
    /// Added to every computed depth; this class never assigns it, so it stays 0 unless a subclass
    /// sets it.
    /// </summary>
    protected int baseCount;
    public bool isGameOverPage;
    /// <summary> 모델 폴더명 </summary>
    public string modelPath = string.Empty;

    /// <summary> 위치 보정 - 기본[0,0,0] </summary>
    public Vector3 offsetPos = Vector3.zero;

    /// <summary> UIDepth 구분자 - 100단위 </summary>
    protected int basePer = 100;
    /// <summary>
    /// Compared with the camera aspect multiplied by 1,000,000 and rounded, to pick out one exact
    /// aspect.
    /// </summary>
    const int resolution = 461823;

    public string open_sound = string.Empty;
    public string close_sound = string.Empty;

    public int PageCount {
        get {
            return pageCount;
        }
        set {
            // The setter is the only path that re-sorts; assigning the field directly leaves stale
            // depths.
            pageCount = value;
            SetPageCount();
        }
    }


    protected virtual void Awake() {
        // Stripping "(Clone)" lets instantiated pages resolve the same path. A non-empty modelPath
        // is used as a plain prefix, so it needs its own trailing slash; an object "Shop(Clone)"
        // with an empty path loads "UI/Shop".
        string name = gameObject.name.Replace("(Clone)", string.Empty);
        if ( string.IsNullOrEmpty( modelPath ) )
            modelPath = "UI/" + name;
        else
            modelPath = modelPath + name;

        GameObject model = Resources.Load( modelPath, typeof( GameObject ) ) as GameObject;
        // A missing model is skipped without error.
        if ( model != null ) {
            GameObject modelClone = (GameObject)Instantiate( model, Vector3.zero, Quaternion.identity );
            modelClone.name = name;
            // The first child is the page's content root: the model goes under it, and the aspect
            // check below scales it.
            modelClone.transform.parent = transform.GetChild( 0 );
            modelClone.transform.localScale = Vector3.one;
        }

        if( Mathf.RoundToInt( UICamera.mainCamera.aspect * 1000000 ) == resolution ) {
            transform.GetChild(0).localScale = Vector3.one * 0.82f;
        }
    }

    protected virtual void Init() {
        
    }

    private void SetPageCount() {
        int over_sort;
        UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel> (true);
        foreach (UIPanel subPanel in panels) {
            // The remainder keeps a panel's order inside its band: with baseCount 0 and pageCount
            // 2, a panel at depth 105 keeps offset 5 and becomes 205.
            over_sort = subPanel.depth % basePer;
            subPanel.depth = baseCount + pageCount * basePer + over_sort;
            subPanel.sortingOrder = baseCount + pageCount * basePer + over_sort;
        }

        // Grids are searched without the include-inactive flag, so only active ones count. The
        // panel holding each grid is forced to offset 10 in the band, overriding what the loop
        // above gave it.
        UIGrid[] grids = gameObject.GetComponentsInChildren<UIGrid>();
        foreach (UIGrid subGrid in grids) {
            UIPanel subGridPanel = subGrid.transform.parent.GetComponent<UIPanel>();
            if (subGridPanel != null) {
                subGridPanel.depth = baseCount + (pageCount * basePer + 10);
                subGridPanel.sortingOrder = baseCount + (pageCount * basePer + 10);
            }
        }

        SpriteMask[] sMasks = gameObject.GetComponentsInChildren<SpriteMask>(true);
        foreach (var item in sMasks) {
            Renderer meshRenderer = item.GetComponent<Renderer>();
            over_sort = meshRenderer.sortingOrder % basePer;
            meshRenderer.sortingOrder = baseCount + pageCount * basePer + over_sort;
        }

        AnimController[] aniCons = gameObject.GetComponentsInChildren<AnimController>(true);
        foreach (var item in aniCons) {
            over_sort = item.sortOrder % basePer;
            item.sortOrder = baseCount + pageCount * basePer + over_sort;
        }

        Spine.Unity.SkeletonAnimation[] sps = gameObject.GetComponentsInChildren<Spine.Unity.SkeletonAnimation>(true);
        foreach (var item in sps) {
            Renderer meshRenderer = item.GetComponent<Renderer>();
            over_sort = meshRenderer.sortingOrder % basePer;
            meshRenderer.sortingOrder = baseCount + pageCount * basePer + over_sort;
        }

        ParticleSystemRenderer[] pRenderers = gameObject.GetComponentsInChildren<ParticleSystemRenderer>(true);
        // Particles ignore their previous order and always sit at offset 80 of the page's band.
        foreach (var item in pRenderers) {
            item.sortingOrder = baseCount + pageCount * basePer + 80;
        }
    }

    /// <summary>
    /// Gives every panel, inactive ones included, the same value, dropping the per-panel offsets
    /// SetPageCount keeps.
    /// </summary>
    protected void SetPageSortingOrder(int _sortingOrder) {
        UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel> (true);
        foreach (UIPanel panel in panels) {
            panel.depth = _sortingOrder;
            panel.sortingOrder = _sortingOrder;
        }
    }
    
    /// <summary>
    /// Only re-enables colliders; the Transform overload also shifts them for the current page.
    /// </summary>
    protected void SetRefreshParts(GameObject _parts) {
        BoxCollider[] cols = _parts.GetComponentsInChildren<BoxCollider> ();
        foreach (BoxCollider col in cols) {
            col.enabled = true;
        }
    }

    protected void SetRefreshParts(Transform _parts) {
        BoxCollider[] cols = _parts.GetComponentsInChildren<BoxCollider> ();
        foreach (BoxCollider col in cols) {
            Vector3 temp = col.center;
            // Each call moves every collider back by 10 per page plus addZ and adds 100 per page
            // plus addDepth to widget depths. With pageCount 3 that is z -30 and depth +300, and
            // repeated calls add again.
            temp.z += -(pageCount * 10);
            temp.z += addZ;
            col.center = temp;
            col.enabled = true;
        }

        UIWidget[] widgets = _parts.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget item in widgets) {
            item.depth = item.depth + (pageCount * 100);
            item.depth += addDepth;
        }
    }

    protected virtual void Open(int _pageCount) {
        // Going through the property runs SetPageCount for the new level.
        PageCount = _pageCount;
    }

    public void OpenSound() {
        SoundManager.Instance.PlayEffect_ID(open_sound);
    }

    /// <summary>
    /// Plays the close sound and asks GameManager to clear memory; it does not hide or destroy the
    /// page itself.
    /// </summary>
    public virtual void Close() {
        SoundManager.Instance.PlayEffect_ID(close_sound);
        MonoSingleton<GameManager>.instance.ClearMemory();
    }

    public virtual void SetDeleClose(DelegateClose _close) {
        closeDele = _close;
    }

    protected virtual void LowPageClose(int closePageNumber) {
        // Only pages above the closed one move down, by three levels: page 6 becomes 3 when page 3
        // closes, and the setter re-sorts it.
        if (pageCount > closePageNumber) {
            PageCount -= 3;
        }
    }

    protected virtual void Refresh() {
        
    }

    public virtual void PageRefresh(string _name) {
        
    }

    protected virtual void SetPageActive(bool active) {
        // Only colliders on active children are toggled, which makes the page ignore or accept
        // input without hiding it.
        BoxCollider[] cols = GetComponentsInChildren<BoxCollider> ();
        foreach (BoxCollider col in cols) {
            col.enabled = active;
        }
    }

    // delegate
    public void OnClickClosePage() {
        PageManager.Instance.ClosePage(gameObject.name);
    }

    /// <summary>
    /// Set only by MovePage, so PreviousPage needs the page to have been opened through NextPage.
    /// </summary>
    GameObject previousPage;
    public void NextPage(string name) {
        // The argument is a Resources path; the new page is told which page opened it before this
        // one is hidden.
        var nextPage = Resources.Load(name) as GameObject;
        GameObject nextObj = (GameObject)Instantiate(nextPage);
        nextObj.SendMessage("MovePage", gameObject, SendMessageOptions.DontRequireReceiver);

        gameObject.SetActive(false);
    }

    public void PreviousPage() {
        previousPage.SetActive (true);
        gameObject.SetActive (false);
	}

    void MovePage(GameObject _page) {
        previousPage = _page;
    }

    /// <summary>
    /// Any error code closes the page by its object name.
    /// </summary>
    public virtual void Recv_Error(int _rt) {
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
