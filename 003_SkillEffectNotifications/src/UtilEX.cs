/*
 * Adds Clone extension methods that build a new instance of each of three types and copy the
 * listed fields by assignment. Any field not listed keeps the value a new instance starts with, so
 * a field added to these types needs its own line here to be copied.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.UserAssets;

public static class UtilEX
{
	public static GameEndCondition Clone(this GameEndCondition con)
	{
		GameEndCondition _clone = new GameEndCondition();
		_clone.boss = con.boss;
		_clone.combo = con.combo;
		_clone.giveup = con.giveup;
		_clone.ko = con.ko;
		_clone.takenBossMedals = con.takenBossMedals;
		
		return _clone;
	}
	
	public static TutoStepDesc Clone(this TutoStepDesc con)
	{
		TutoStepDesc _clone = new TutoStepDesc();
		_clone.instep = con.instep;
		_clone.popup_step = con.popup_step;
		_clone.tuto_step = con.tuto_step;
		
		return _clone;
	}
	
	public static GuideModeInfo Clone(this GuideModeInfo con)
	{
		GuideModeInfo _clone = new GuideModeInfo();
		_clone.bDone = con.bDone;
		_clone.bTake = con.bTake;
		_clone.guide_step = con.guide_step;
		
		return _clone;
	}
}
