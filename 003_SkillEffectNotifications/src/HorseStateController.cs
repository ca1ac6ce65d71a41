/*
 * Drives a horse's visible action through a small finite state machine. Awake registers the
 * allowed state changes, gathers the object's children by name, hides them all and then enters the
 * ready state. Each public State call feeds one input to the machine, and when the machine lands
 * on the expected state it shows only the child whose name matches. StateTransition saves the
 * pre-input state in oldState, and beforeState takes that value only when a different child was
 * actually switched on.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorseStateController : MonoBehaviour {

    public enum InputID : int
    {
        READY = 1,
        NORMAL=2,
        MOVE=3,
        SKILL=4,
        FIGHT=5,
        END=6
    }

    public enum StateID : int
    {
        READY = 1,
        NORMAL = 2,
        MOVE = 3,
        SKILL = 4,
        FIGHT = 5,
        END = 6
    }

    private FSMclass fsm;
    /// <summary>
    /// Maps child names to child objects and is filled once in Awake. Names such as Ready, Normal
    /// and Move must exist, and a later child with a duplicate name replaces the earlier entry.
    /// </summary>
    private Dictionary<string, GameObject> actionDict = new Dictionary<string, GameObject>();

    private StateID oldState = StateID.READY;
    public StateID beforeState = StateID.READY;
    // Use this for initialization
    void Awake() {

        

        fsm = new FSMclass((int)StateID.READY);

        // Allowed changes: READY goes to NORMAL; NORMAL goes to MOVE, SKILL, READY or END; MOVE,
        // SKILL and FIGHT return to NORMAL; END returns to READY.
        FSMstate ready = new FSMstate((int)StateID.READY, 1);
        ready.AddTransition((int)StateID.NORMAL, (int)InputID.NORMAL);
        fsm.AddState(ready);

        FSMstate normal = new FSMstate((int)StateID.NORMAL, 4);
        normal.AddTransition((int)StateID.MOVE, (int)InputID.MOVE);
        normal.AddTransition((int)StateID.SKILL, (int)InputID.SKILL);
        normal.AddTransition((int)StateID.READY, (int)InputID.READY);
        normal.AddTransition((int)StateID.END, (int)InputID.END);
        fsm.AddState(normal);

        FSMstate move = new FSMstate((int)StateID.MOVE, 1);
        move.AddTransition((int)StateID.NORMAL, (int)InputID.NORMAL);
        fsm.AddState(move);

        FSMstate skill = new FSMstate((int)StateID.SKILL, 1);
        skill.AddTransition((int)StateID.NORMAL, (int)InputID.NORMAL);
        fsm.AddState(skill);

        FSMstate fight = new FSMstate((int)StateID.FIGHT, 1);
        fight.AddTransition((int)StateID.NORMAL, (int)InputID.NORMAL);
        fsm.AddState(fight);

        FSMstate end = new FSMstate((int)StateID.END, 1);
        end.AddTransition((int)StateID.READY, (int)InputID.READY);
        fsm.AddState(end);

        for (int i = 0; i < transform.childCount; i++) 
        {
            var child = transform.GetChild(i).gameObject;
            actionDict[child.name] = child;
        }

        // Every child starts hidden, so the StateReady call below is what switches the first child
        // on.
        foreach (var item in actionDict)
        {
            item.Value.SetActive(false);
        }

        StateReady();
    }

    StateID StateTransition(InputID inputID)
    {
        if( fsm == null ) 
            Debug.Log(fsm);

        // Captured before the input is applied, so a successful switch can copy the prior state
        // into beforeState.
        oldState = (StateID)fsm.GetCurrentState();

        StateID newStateID = (StateID)fsm.StateTransition((int)inputID);

        return newStateID;
    }

    bool SetState(string name )
    {
        GameObject useActionGO = null;

        actionDict.TryGetValue(name, out useActionGO);

        // Reselecting the child already shown returns false and changes nothing. activeInHierarchy
        // also reads false under an inactive parent, and in that case the switch goes ahead.
        if (useActionGO.activeInHierarchy == true)
        {
            return false;
        }

        foreach (var item in actionDict)
        {
            item.Value.SetActive(false);
        }

        useActionGO.SetActive(true);

        return true;
    }

    public bool StateReady()
    {
        StateID cur = StateTransition(InputID.READY);

        if (cur == StateID.READY)
        {
            // beforeState changes only when the child was newly shown. The method still returns
            // true when the machine reached READY but the child was already active.
            if (SetState("Ready") == true) { beforeState = oldState; }
            return true;
        }
        else { return false; }
    }

    public bool IsReady() { if( (int)StateID.READY == fsm.GetCurrentState() ) return true; else return false; }

    public bool StateNormal()
    {
        var cur = StateTransition(InputID.NORMAL);

        if (cur == StateID.NORMAL)
        {
            if (SetState("Normal") == true) { beforeState = oldState; }
                return true;
        }
        else { return false; }
    }

    public bool IsNormal() { if ((int)StateID.NORMAL == fsm.GetCurrentState()) return true; else return false; }

    public bool StateMove()
    {
        var cur = StateTransition(InputID.MOVE);

        if (cur == StateID.MOVE)
        {
            if (SetState("Move") == true) { beforeState = oldState; }
            return true;
        }
        else { return false; }
    }

    public bool IsMove() { if ((int)StateID.MOVE == fsm.GetCurrentState()) return true; else return false; }

    public void StateSkill()
    {

    }

    public void StateFight()
    {

    }

    public void StateEnd()
    {

    }
}
