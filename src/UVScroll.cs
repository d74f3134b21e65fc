using UnityEngine;

/// <summary>
/// Applies a texture tiling and offset once, then scrolls the offset each frame at a constant rate
/// in UV units per second.
/// </summary>
public class UVScroll : MonoBehaviour { 
	
	private Material _material; 
	public Vector2 tiling = new Vector2(1,1); 
	public Vector2 scroll = new Vector2(0f,0f); 
	public Vector2 offset = new Vector2(0f,0f); 
	
	// Use this for initialization 
	void Start () { 
		// Renderer.material makes a per-object material instance, so scrolling here does not move
		// other objects sharing the same material.
		_material = GetComponent<Renderer>().material; 
		_material.mainTextureScale = tiling; 
		_material.mainTextureOffset = offset; 
	} 
	
	// Update is called once per frame 
	void Update () { 
		// Scaling by deltaTime keeps the scroll speed independent of frame rate; for example,
		// scroll (0.5, 0) moves half a texture width per second.
		_material.mainTextureOffset += scroll * Time.deltaTime; 
	} 
} 
