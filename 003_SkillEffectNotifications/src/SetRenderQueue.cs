/*
 * Writes renderQueue into every non-null shared material of this object's Renderer. This runs on
 * enable when useEnable is set, on destroy when useDestroy is set, once in the next LateUpdate
 * after useLateUpdate is switched on (the flag then resets itself), or from the context menu.
 * Because shared materials are changed, every renderer that uses the same material is affected
 * too.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public bool useLateUpdate = false;
    public bool useDestroy = false;
    public int renderQueue = 4000;
    public bool useEnable = true;

    void OnEnable()
    {
        if(useEnable)
            UpdateRenderQueue(renderQueue);
    }

    void OnDestroy()
    {
        if (useDestroy)
            UpdateRenderQueue(renderQueue);
    }

    void LateUpdate()
    {
        if (useLateUpdate)
        {
            useLateUpdate = false;
            UpdateRenderQueue();
        }
    }

    [ContextMenu("UpdateRenderQueue")]
    public void UpdateRenderQueue()
    {
        UpdateRenderQueue(renderQueue);
    }


    public void UpdateRenderQueue(int in_renderQueue)
    {
        Renderer targetRenderer = gameObject.GetComponent<Renderer>();

        if (targetRenderer == null)
        {
            return;
        }

        for (int materialIndex = 0; materialIndex < targetRenderer.sharedMaterials.Length; ++materialIndex)
        {
            Material material = targetRenderer.sharedMaterials[materialIndex];

            if (material != null)
            {
                material.renderQueue = in_renderQueue;
            }
        }
    }
}
