/*
 * Places an anchor on a board tile and plays its drop animation. It keeps a callback that
 * CompleteDropAnchor runs once and then clears, so a repeated call does nothing.
 */
using UnityEngine;
using Newtonsoft.Json;

public class AnchorPlayer : MonoBehaviour
{
	private Transform tran;
	private DeleGenericNoParam dele;
	private Animator anim;

	void Awake()
	{
		tran = transform;
		anim = GetComponentInChildren<Animator>();
	}

	public void DropAnchor(int _tseq, DeleGenericNoParam _dele)
	{
		dele = _dele;
		tran.position = TileManager.Instance.GetTileTransform(_tseq).position;
		anim.Play("ingame_Anchor_00", 0, 0);
	}

	public void CompleteDropAnchor()
	{
		if (dele != null)
		{
			dele();
			dele = null;
		}
	}

	public void DisappearAnchor()
	{
		anim.Play("ingame_Anchor_00_fall_disappear", 0, 0);
	}
}
