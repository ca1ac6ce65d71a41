/*
 * Applies sortOrder to every ParticleSystemRenderer under the object, inactive ones included, once
 * at Start; SetSortOrder repeats the same pass so a changed sortOrder can be applied later.
 */
using UnityEngine;

public class ParticleSortOrder : MonoBehaviour {
    public int sortOrder;
    void Start() {
        ParticleSystemRenderer [] renderers = gameObject.GetComponentsInChildren<ParticleSystemRenderer>(true);
        foreach (var element in renderers) {
            element.sortingOrder = sortOrder;
        }
    }

    public void SetSortOrder() {
        ParticleSystemRenderer [] renderers = gameObject.GetComponentsInChildren<ParticleSystemRenderer>(true);
        foreach (var element in renderers) {
            element.sortingOrder = sortOrder;
        }
    }
}
