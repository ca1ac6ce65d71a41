/*
 * SetResolutionParticle scales every child ParticleSystem transform, inactive ones included, to
 * 0.82 on the matching aspect and back to 1 otherwise, so a later call can undo an earlier one.
 * Nothing in this class calls it.
 */
using UnityEngine;

/// <summary>
/// Sets the resolution particle.
/// </summary>
public class SetResolution_Particle : MonoBehaviour
{
    const int resolution = 461823;


    public void SetResolutionParticle()
    {
        Transform tr = gameObject.transform;
        ParticleSystem[] particleList = gameObject.GetComponentsInChildren<ParticleSystem>(true);

        if (Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution)
        {
            foreach (var e in particleList)
            {
                e.transform.localScale = Vector3.one * 0.82f;
            }
        }
        else
        {
            foreach (var e in particleList)
            {
                e.transform.localScale = Vector3.one;
            }
        }
    }
}
