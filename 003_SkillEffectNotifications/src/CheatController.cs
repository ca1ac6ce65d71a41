/*
 * Connects two columns of seven buttons to InGameManager cheat setters and shows two numbers in
 * labels. Awake finds CheatLeft and CheatRight anywhere below this object and registers one NGUI
 * EventDelegate per child button by method name. It then caches the Cheat0 and Cheat1 labels. The
 * button at child index i of CheatLeft calls SetCheatLeft(i); the one under CheatRight calls
 * SetCheatRight(i). The DisplayCheatDice methods only write values passed in from outside.
 */
using UnityEngine;

public class CheatController : MonoBehaviour {

    UILabel lbCheat0;
    UILabel lbCheat1;

    void Awake()
    {
        Transform cheatLeft  = Util.FindChildRecursive(this.transform, "CheatLeft");
        Transform cheatRight = Util.FindChildRecursive(this.transform, "CheatRight");
        // EventDelegate binds by method name string, so renaming a handler breaks the link without
        // a compile error. Each column needs at least seven children, each carrying a UIButton.
        EventDelegate onClick = new EventDelegate(this, "OnClickCheat0_0");
        cheatLeft.GetChild(0).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat0_1");
        cheatLeft.GetChild(1).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat0_2");
        cheatLeft.GetChild(2).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat0_3");
        cheatLeft.GetChild(3).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat0_4");
        cheatLeft.GetChild(4).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat0_5");
        cheatLeft.GetChild(5).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat0_6");
        cheatLeft.GetChild(6).GetComponent<UIButton>().onClick.Add(onClick);

            onClick = new EventDelegate(this, "OnClickCheat1_0");
        cheatRight.GetChild(0).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat1_1");
        cheatRight.GetChild(1).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat1_2");
        cheatRight.GetChild(2).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat1_3");
        cheatRight.GetChild(3).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat1_4");
        cheatRight.GetChild(4).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat1_5");
        cheatRight.GetChild(5).GetComponent<UIButton>().onClick.Add(onClick);
            onClick = new EventDelegate(this, "OnClickCheat1_6");
        cheatRight.GetChild(6).GetComponent<UIButton>().onClick.Add(onClick);

        // Both labels are looked up by name and dereferenced at once, so they must exist under
        // this object.
        lbCheat0    = Util.FindChildRecursive(this.gameObject, "Cheat0").GetComponent<UILabel>();
        lbCheat1    = Util.FindChildRecursive(this.gameObject, "Cheat1").GetComponent<UILabel>();
    }

    /// <summary>
    /// The digit after the underscore is the argument; for example OnClickCheat0_3 calls
    /// SetCheatLeft(3).
    /// </summary>
    void OnClickCheat0_0() { InGameManager.Instance.SetCheatLeft(0); }
    void OnClickCheat0_1() { InGameManager.Instance.SetCheatLeft(1); }
    void OnClickCheat0_2() { InGameManager.Instance.SetCheatLeft(2); }
    void OnClickCheat0_3() { InGameManager.Instance.SetCheatLeft(3); }
    void OnClickCheat0_4() { InGameManager.Instance.SetCheatLeft(4); }
    void OnClickCheat0_5() { InGameManager.Instance.SetCheatLeft(5); }
    void OnClickCheat0_6() { InGameManager.Instance.SetCheatLeft(6); }

    void OnClickCheat1_0() { InGameManager.Instance.SetCheatRight(0); }
    void OnClickCheat1_1() { InGameManager.Instance.SetCheatRight(1); }
    void OnClickCheat1_2() { InGameManager.Instance.SetCheatRight(2); }
    void OnClickCheat1_3() { InGameManager.Instance.SetCheatRight(3); }
    void OnClickCheat1_4() { InGameManager.Instance.SetCheatRight(4); }
    void OnClickCheat1_5() { InGameManager.Instance.SetCheatRight(5); }
    void OnClickCheat1_6() { InGameManager.Instance.SetCheatRight(6); }

    /// <summary>
    /// DisplayCheatDice1 writes to the Cheat0 label and DisplayCheatDice2 to the Cheat1 label.
    /// </summary>
    public void DisplayCheatDice1(int _value)
    {
        lbCheat0.text = _value.ToString();
    }
    public void DisplayCheatDice2(int _value)
    {
        lbCheat1.text = _value.ToString();
    }
}
