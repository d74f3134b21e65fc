// Stand-in for UnityEngine.Material: holds the values the game sets (shader, colour, render queue, texture offsets).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader m_Shader;
		int m_RenderQueue = -1;
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { m_Shader = shader; color = Color.white; }

		// A copy with the same values (what Renderer.material hands out per renderer).
		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			color = source.color;
			m_RenderQueue = source.m_RenderQueue;
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
			name = source.name;
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public Color color { get; set; }

		// -1 means "the shader's own queue" (2000, geometry) as in Unity.
		public int renderQueue
		{
			get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
			set { m_RenderQueue = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { Vector2 v; return m_Scales.TryGetValue("_MainTex", out v) ? v : Vector2.one; }
			set { m_Scales["_MainTex"] = value; }
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
	}
}
