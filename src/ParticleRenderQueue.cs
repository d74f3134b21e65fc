/*
 * Computes a render queue from a widget's draw call and writes it to the renderer's shared
 * material; for example, offset 2 on queue 3000 gives 3002.
 */
using UnityEngine;

// Sets the particle system rendering queue within a UIPanel
public class ParticleRenderQueue : MonoBehaviour
{
    public int renderQueueOffset;

    private Renderer renderer;

    public UIWidget widget;
    public int layer;

    public bool runOnlyOnce = true;

    private void Start()
    {
        renderer = GetComponent<Renderer>();
        Update();
    }

    private void Update()
    {
        if (renderer != null && renderer.material != null && widget != null && widget.drawCall != null)
        {
            layer = renderQueueOffset + widget.drawCall.renderQueue;

            renderer.sharedMaterial.renderQueue = renderQueueOffset + widget.drawCall.renderQueue;
        }

        // In play mode with runOnlyOnce set, the Update call made from Start is the only one that
        // runs.
        if (runOnlyOnce && Application.isPlaying)
            enabled = false;
    }

}
