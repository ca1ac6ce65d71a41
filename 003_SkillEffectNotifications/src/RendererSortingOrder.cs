/*
 * Sets the MeshRenderer's sortingOrder each time the object is enabled.
 */
using UnityEngine;

public class RendererSortingOrder : MonoBehaviour {
    public int sortingOrder;
    void OnEnable() {
        gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }
}
