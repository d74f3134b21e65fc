// Stand-in for UnityEngine.Camera: the view settings the game sets, Camera.main, and a real pinhole (or
// orthographic) projection over the full screen (Screen.width x Screen.height) from the camera's transform, so
// WorldToScreenPoint and ScreenToWorldPoint are exact inverses. A screen point's z is the depth along the view.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public RenderTexture targetTexture { get; set; }

		// Every camera made outside the prefab templates; the scene's are the live ones on active objects.
		static readonly System.Collections.Generic.List<Camera> s_All = new System.Collections.Generic.List<Camera>();

		public Camera() { if (m_GameObject != null && !m_GameObject.m_IsTemplate) s_All.Add(this); }

		// The first made of the enabled cameras on active GameObjects tagged "MainCamera".
		public static Camera main
		{
			get
			{
				s_All.RemoveAll(c => !c.IsAlive);
				foreach (Camera c in s_All)
					if (c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// Half the view's width and height at depth z.
		void HalfSize(float z, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hw = hh * Aspect;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hw, hh;
			HalfSize(v.z, out hw, out hh);
			return new Vector3((v.x / hw * 0.5f + 0.5f) * Screen.width, (v.y / hh * 0.5f + 0.5f) * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float hw, hh;
			HalfSize(position.z, out hw, out hh);
			float nx = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
			float ny = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
			return t.position + t.rotation * new Vector3(nx * hw, ny * hh, position.z);
		}
	}
}
