/*
 * Base for effects attached to a unit. It holds the effect sequence id, caster, target and effect
 * index, and its virtual hooks do nothing here, so subclasses override the ones they need.
 */
using UnityEngine;

public class AttachEffect : MonoBehaviour
{
	public long efseqid;
	public long caster;
	public long target;
	public int efidx;

	void Start ()
	{

	}

	void Update ()
	{

	}

	public virtual void Finish(CompleteSubNotification _dele)
	{
	}

	public virtual void Activate(CompleteSubNotification _dele)
	{
	}

    public virtual void TurnChange(int _curturn, int _maxturn)
    {
    }

    public virtual void OwnerChange(long _preowner, long _nowowner)
    {
    }

	public virtual void CompleteAttach()
	{
	}

	public virtual void CompleteAttachTrap()
	{
	}
}
