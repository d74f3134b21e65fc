// Stand-in for UnityEngine.SceneManagement.SceneManager (single-mode loads only). Loading a scene destroys every root
// object that DontDestroyOnLoad does not keep; the new scene holds the children of `Scenes/<name>` under the
// resources root (view format, Resources.cs) as its root objects, or nothing when there is no such file.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Loads at the start of the next frame.
		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return new AsyncOperation(2, () => Activate(sceneName));
		}

		// Only additively loaded scenes can be unloaded; every load here replaces the single scene.
		public static bool UnloadScene(string sceneName) { return false; }

		static void Activate(string sceneName)
		{
			Engine.DestroyScene();
			GameObject scene = Resources.Load<GameObject>("Scenes/" + sceneName);
			if (scene == null)
				return;
			foreach (Transform t in scene.transform)
				Object.Instantiate(t.gameObject).name = t.name;
		}
	}
}
