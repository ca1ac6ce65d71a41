/*
 * While this page is open, it lifts four panels that belong to other UI, the map's tile and
 * building panels and both captain panels, to this page's layer. Init caches the panels lazily on
 * the first Open. SetDisplay removes any earlier offset with % 100 and then adds PageCount * 100
 * to each panel's depth and sortingOrder. Close removes the offset again. This scheme assumes each
 * panel's own depth and sortingOrder are between 0 and 99.
 */
using UnityEngine;

public class PageController_Ingame_FreeMove : PageController {

    private UIPanel pnTile;
    private UIPanel pnBuilding;
    private UIPanel pnCaptainMy;
    private UIPanel pnCaptainOther;

    private UILabel lbShipName;

    protected override void Awake() {
        base.Awake();
        lbShipName = Util.FindChildRecursive(gameObject, "Label_Title").GetComponent<UILabel>();

    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        // pnTile stays null until the first Open, so Init runs only once. The map and both captain
        // transforms must exist by then.
        if (pnTile == null) {
            Init();
        }

        SetDisplay();
    }

    private void Init() {
        // The tile and building panels are taken by child position 0 and 1 under the map, so the
        // order of those children matters.
        pnTile = GameGUIManager.Instance.map.transform.GetChild(0).GetComponent<UIPanel>();
        pnBuilding = GameGUIManager.Instance.map.transform.GetChild(1).GetComponent<UIPanel>();
        pnCaptainMy = GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>();
        pnCaptainOther = GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>();
    }

    public override void Close()
    {
        base.Close();

        // % 100 strips the page offset. For example, depth 305 with PageCount 3 returns to 5. C#'s
        // % keeps the sign of a negative value, so only non-negative base values come back
        // unchanged.
        pnTile.depth = (pnTile.depth % 100);
        pnBuilding.depth = (pnBuilding.depth % 100);
        pnCaptainMy.depth = (pnCaptainMy.depth % 100);
        pnCaptainOther.depth = (pnCaptainOther.depth % 100);
        pnTile.sortingOrder = (pnTile.sortingOrder % 100);
        pnBuilding.sortingOrder = (pnBuilding.sortingOrder % 100);
        pnCaptainMy.sortingOrder = (pnCaptainMy.sortingOrder % 100);
        pnCaptainOther.sortingOrder = (pnCaptainOther.sortingOrder % 100);
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    private void SetPageData(string _data) {

    }

    private void SetDisplay() {

        // Normalizing first keeps repeated refreshes from stacking offsets. With depth 5 and
        // PageCount 2 the first pass gives 205, and a second refresh goes 205, then 5, then 205
        // again instead of 405.
        pnTile.depth = (pnTile.depth % 100);
        pnBuilding.depth = (pnBuilding.depth % 100);
        pnCaptainMy.depth = (pnCaptainMy.depth % 100);
        pnCaptainOther.depth = (pnCaptainOther.depth % 100);
        pnTile.sortingOrder = (pnTile.sortingOrder % 100);
        pnBuilding.sortingOrder = (pnBuilding.sortingOrder % 100);
        pnCaptainMy.sortingOrder = (pnCaptainMy.sortingOrder % 100);
        pnCaptainOther.sortingOrder = (pnCaptainOther.sortingOrder % 100);


        // Each page count level adds 100 to both depth and sortingOrder, so a panel at base depth
        // 5 ends at 205 when PageCount is 2.
        pnTile.depth = (pnTile.depth + (PageCount * 100));
        pnBuilding.depth = (pnBuilding.depth + (PageCount * 100));
        pnCaptainMy.depth = (pnCaptainMy.depth + (PageCount * 100));
        pnCaptainOther.depth = (pnCaptainOther.depth + (PageCount * 100));
        pnTile.sortingOrder = (pnTile.sortingOrder + (PageCount * 100));
        pnBuilding.sortingOrder = (pnBuilding.sortingOrder + (PageCount * 100));
        pnCaptainMy.sortingOrder = (pnCaptainMy.sortingOrder + (PageCount * 100));
        pnCaptainOther.sortingOrder = (pnCaptainOther.sortingOrder + (PageCount * 100));
    }

    public void OnClickClose() {
    }

    public void PageAnimFinish()
    {
    }
}
