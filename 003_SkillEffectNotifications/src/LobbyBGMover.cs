/*
 * Makes this object follow a target sideways: each frame its local x is the target's local x times
 * 0.1041, clamped to ±80.
 */
using UnityEngine;

public class LobbyBGMover : MonoBehaviour
{
    public Transform target;
    private Transform tran;
    private Vector3 pos;

    private void Awake()
    {
        tran = this.gameObject.transform;
        pos = Vector3.zero;
    }

    private void Update()
    {
        pos.x = (target.transform.localPosition.x * 0.1041f);

        if (pos.x > 80) pos.x = 80;
        if (pos.x < -80) pos.x = -80;

        tran.localPosition = pos;
    }
}
