/*
 * Yes/no popup shown for a siege war notice. It displays the toll amount on the pay-toll button,
 * and each of the yes, no and close buttons reports a choice to the delegate set through
 * SetPageDele before closing through PageManager.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class PageController_Ingame_Battle_Tile_Ask : PageControllerPopupYesNo {
    /// <summary> 
    /// YesNo 클릭시 핸들러 
    /// </summary>
    private DeleGenericOneParam<bool> deleBattle;

    //통행료 버튼 관련 정보들
    private UIButton btPayToll;
    private UILabel lbPayToll;

    protected override void Awake()
    {
        base.Awake();

        btPayToll = Util.FindChildRecursive(gameObject, "Button_Paytoll").GetComponent<UIButton>();
        // The label is searched under the button's transform, so btPayToll must be found first.
        lbPayToll = Util.FindChildRecursive(btPayToll.transform, "Label_Gold_Num").GetComponent<UILabel>();
    }

    public override void Close() {
        // The object is deactivated before base.Close runs.
        gameObject.SetActive(false);
        base.Close();
    }

    private void SetDisplay() {

    }

    private void SetPageData(Notice_SiegeWarAsk _notice) {
        //통행료 버튼 세팅
        lbPayToll.text = _notice.toll + "";      
    }

    private void SetPageDele(DeleGenericOneParam<bool> _dele) {
        deleBattle = _dele;
    }

    public override void OnClickYes() {
        if (deleBattle != null) {
            deleBattle(true);
        }
        PageManager.Instance.ClosePage(gameObject.name);
    }

    public override void OnClickNo() {
        if (deleBattle != null) {
            deleBattle(false);
        }
        PageManager.Instance.ClosePage(gameObject.name);
    }

    /// <summary>
    /// Closing counts as declining: the delegate receives false, the same as OnClickNo.
    /// </summary>
    public override void OnClickClose() {
        if (deleBattle != null) {
            deleBattle(false);
        }
        PageManager.Instance.ClosePage(gameObject.name);
    }
}
