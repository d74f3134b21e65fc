// Stand-in for UnityEngine.Renderer, MeshRenderer and SkinnedMeshRenderer: the material slots of a model.
// As in Unity, sharedMaterial is the asset shared by clones; reading material(s) first gives this
// renderer its own copies. A new renderer holds one default material, since model prefabs need one.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Shared = { new Material((Shader)null) { name = "Default-Material" } };
		[System.NonSerialized] bool m_Instanced;   // a clone starts on the shared materials

		public Material sharedMaterial
		{
			get { return m_Shared.Length > 0 ? m_Shared[0] : null; }
		}

		public Material material
		{
			get { return materials.Length > 0 ? m_Shared[0] : null; }
		}

		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					// a new array, so clones that still share the old one keep the assets
					Material[] own = new Material[m_Shared.Length];
					for (int i = 0; i < own.Length; i++)
						own[i] = m_Shared[i] == null ? null : new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
					m_Shared = own;
					m_Instanced = true;
				}
				return (Material[])m_Shared.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
