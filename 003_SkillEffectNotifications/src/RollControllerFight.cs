/*
 * Shows the two roll buttons of a fight and lets each be pressed once per showing. Awake builds
 * the prefab under the first child, finds the labels and buttons, and wires each button's click to
 * a handler that disables that button's collider. Both colliders start disabled until Show or
 * ShowBoss turns them on. Hide restores the default RED and BLUE labels before deactivating the
 * object.
 */
using UnityEngine;

public class RollControllerFight : MonoBehaviour {
    GameObject goBTLeft;
    GameObject goBTRight;

    BoxCollider btRollCOlliderLeft;
    BoxCollider btRollCOlliderRight;

    UIButton btRollLeft;
    UIButton btRollRight;

    UILabel lableLeft;
    UILabel lableRight;
    UILabel lableFightType;

    void Awake() {

        var _GO = ObjectLoader.Instance.MakeGO("UI/RollFight");
        _GO.transform.parent = this.gameObject.transform.GetChild(0);
        _GO.transform.localScale = Vector3.one;
        // Resets the instance's local transform so it sits exactly on its new parent.
        _GO.transform.localRotation = Quaternion.identity;
        _GO.transform.localPosition = Vector3.zero;

        lableLeft = Util.FindChildRecursive(gameObject, "Label_Left").GetComponent<UILabel>();
        lableRight = Util.FindChildRecursive(gameObject, "Label_Right").GetComponent<UILabel>();
        lableFightType = Util.FindChildRecursive(gameObject, "Label_FightType").GetComponent<UILabel>();

        goBTLeft = Util.FindChildRecursive(gameObject, "Button_Roll_my");
        goBTRight = Util.FindChildRecursive(gameObject, "Button_Roll_your");
        btRollLeft = goBTLeft.GetComponent<UIButton>();
        btRollRight = goBTRight.GetComponent<UIButton>();
        btRollCOlliderLeft = btRollLeft.GetComponent<BoxCollider>();
        btRollCOlliderRight = btRollRight.GetComponent<BoxCollider>();

        var temp = new EventDelegate(this, "OnClickLeft");
        btRollLeft.onClick.Clear();
        btRollLeft.onClick.Add(temp);

        temp = new EventDelegate(this, "OnClickRight");
        btRollRight.onClick.Clear();
        btRollRight.onClick.Add(temp);

        btRollCOlliderLeft.enabled = false;
        btRollCOlliderRight.enabled = false;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	public void Show(string _fightName) {
        lableFightType.text = _fightName;
        this.gameObject.SetActive(true);
        goBTLeft.SetActive(true);
        goBTRight.SetActive(true);

        // Re-enables both colliders so each button can register one more click.
        btRollCOlliderLeft.enabled = true;
        btRollCOlliderRight.enabled = true;
    }

    public void ShowBoss(string _fightName)
    {
        lableFightType.text = _fightName;
        // The left label shows RED on this player's turn and BLUE otherwise; the right side is
        // labelled as the boss.
        if (MonoSingleton<WebSocketGameManager>.instance.IsMyTurn())
        {
            lableLeft.color = Color.red;
            lableLeft.text = "RED";
        }
        else {
            lableLeft.color = Color.blue;
            lableLeft.text = "BLUE";
        }
        lableRight.text = "BOSS";
        this.gameObject.SetActive(true);
        goBTLeft.SetActive(true);
        goBTRight.SetActive(true);

        btRollCOlliderLeft.enabled = true;
        btRollCOlliderRight.enabled = true;

        // Hiding the right button after enabling both leaves only the left button pressable
        // against the boss.
        HideRight();
    }

    public void Hide() {
        lableLeft.text = "RED";
        lableLeft.color = Color.red;
        lableRight.text = "BLUE";
        lableRight.color = Color.blue;
        this.gameObject.SetActive(false);
    }

    public void HideLeft()
    {
        goBTLeft.SetActive(false);
    }

    public void HideRight()
    {
        goBTRight.SetActive(false);
    }

    void OnClickLeft() {
        // Each button disables only its own collider, so it ignores further clicks until the next
        // Show or ShowBoss.
        btRollCOlliderLeft.enabled = false;
    }

    void OnClickRight()
    {
        btRollCOlliderRight.enabled = false;
    }

}
