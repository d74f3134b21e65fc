/*
 * Copies the render queue of an NGUI widget's draw call onto the materials of this object's
 * renderer, or of every renderer beneath it, just before the object is rendered. Start caches the
 * renderers once, and OnWillRenderObject reads the queue from bindTarget and writes it on each
 * call. Renderers listed in _ignoreRenderers are skipped. With hasSubMesh set, only the material
 * at subMeshIndex changes.
 */
using UnityEngine;

/// <summary>
///  绑定3d物体的RenderQueue 到 UIWidget(Sprite, Label) 上
///  2015-08-04 对特效绑定有所支持
/// </summary>
public class BindRenderQueueToWidget : MonoBehaviour
{
	public UIWidget bindTarget; // renderQueue from what.
	/// <summary>
	/// Holds the last queue copied from the draw call. It is overwritten on every render and is
	/// only for inspection.
	/// </summary>
	public int renderQueue_ReadOnly;

    public bool includeChidren; // 是否包含子物体的renderQueue
	public bool hasSubMesh;
	public int subMeshIndex; // 绑定子网格索引

	//是否忽略设置renderqueue
	public Renderer[] _ignoreRenderers;

	private Renderer _renderer;
	private Renderer[] _renderers;
	
	
	void Start()
	{
		// The renderers are looked up only once, so renderers added after Start are not in the
		// cached array.
		if(includeChidren)
        {
            _renderers = gameObject.GetComponentsInChildren<Renderer>();
        }
        else
        {
            _renderer = gameObject.GetComponent<Renderer>();
        }
	}

	/// <summary>
	/// Unity calls this once per camera that sees the object, before it is drawn, so the queue is
	/// reapplied every frame.
	/// </summary>
	void OnWillRenderObject()
	{
		// draw call才能拿到..
		if (bindTarget == null || bindTarget.drawCall == null) return;

		if(includeChidren)
		{
			if(_renderers == null )
			{
				return;
			}
			if(_renderers.Length == 0)
			{
				return;
			}

			// One destroyed renderer, or one with no material, skips the update for every renderer
			// this frame, not just for that one.
			for(int i = 0;i < _renderers.Length;i++)
			{
				//防热切流程有问题
				if(_renderers[i] == null || _renderers[i].material == null )
				{
					return;
				}
			}

			//take renderQueue
			renderQueue_ReadOnly = bindTarget.drawCall.renderQueue;
			//bind to renderer
			for (int i = 0;i < _renderers.Length;i ++ )
			{
				bool isIgnore = false;
				if(_ignoreRenderers != null)
				{
					for(int j = 0;j < _ignoreRenderers.Length;j++)
					{
						if(_renderers[i] == _ignoreRenderers[j])
						{
							isIgnore = true;
							break;

						}
					}
				}
				if(!isIgnore)
				{
					if(hasSubMesh)
					{
						// If subMeshIndex is at or past the material count, this renderer is left
						// unchanged.
						if (_renderers[i].materials.Length > subMeshIndex)
						{
							_renderers[i].materials[subMeshIndex].renderQueue = renderQueue_ReadOnly;  
						}
					}
					else 
					{
						// Renderer.material gives this renderer its own material instance, so
						// other objects that share the material keep their queue.
						_renderers[i].material.renderQueue = renderQueue_ReadOnly;
					}
				}
			}
		}
		else
		{
			//这个材质可能没加载出来
			if(_renderer == null || _renderer.material == null)
			{
				return;
			}
			//take renderQueue
			renderQueue_ReadOnly = bindTarget.drawCall.renderQueue;
			//bind to renderer
			if(hasSubMesh)
			{
				if (_renderer.materials.Length > subMeshIndex)
				{
					_renderer.materials[subMeshIndex].renderQueue = renderQueue_ReadOnly;  
				}
			}
			else 
			{
				_renderer.material.renderQueue = renderQueue_ReadOnly;
			}
		}

	}
}
