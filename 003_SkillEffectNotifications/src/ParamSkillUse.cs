/*
 * Serializable data record for one skill use, holding only public fields and no logic.
 */
using UnityEngine;
using DLL_Common;

[System.Serializable]
public class ParamSkillUse
{
    public string who;
    public int index;
    public int seq;
    public string title;
    public string contents;
    public int value;
    public bool result;
}
