// Stand-in for UnityEngine.SceneManagement.SceneManager (single-mode loads only). Engine scenes are not written:
// loading a scene destroys every root object that DontDestroyOnLoad does not keep, and the new scene holds what
// Unity puts in a new scene, a "Main Camera" tagged MainCamera.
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
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
		}
	}
}
