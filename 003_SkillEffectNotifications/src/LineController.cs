/*
 * Draws a two-point line between the local positions of two transforms, and shows it only while
 * both ends are assigned and active.
 */
using UnityEngine;
using DLL_Common;

public class LineController : MonoBehaviour {
    LineRenderer lr;
    public Transform start, end;
    public int sortOrder = 1;

    void Awake() {
        lr = GetComponent<LineRenderer>();

        lr.sortingOrder = sortOrder;
    }

    public void SetSortOrder(int _sortOrder) {
        lr.sortingOrder = _sortOrder;
    }

    public void DrawLine() {
        if(start != null) {
            lr.SetPosition(0, start.localPosition);
        }
        if(end != null) {
            lr.SetPosition(1, end.localPosition);
        }
        // An unassigned end keeps its previous vertex, but the line stays hidden until both ends
        // exist and are active.
        if(start != null && end != null && start.gameObject.activeInHierarchy && end.gameObject.activeInHierarchy) {
            lr.enabled = true;
        } else {
            lr.enabled = false;
        }
    }
}
