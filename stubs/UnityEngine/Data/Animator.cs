// Stand-in for UnityEngine.Animator and AnimatorStateInfo: no clips play; the animator remembers the state it was
// last told to cross-fade to (at once: it is never in a transition), which is what the game reads back.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string m_Name;

		internal AnimatorStateInfo(string stateName) { m_Name = stateName; }

		// The state's name, also written with its layer ("Base Layer.run").
		public bool IsName(string name)
		{
			return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
		}

		// The states carry no tags here.
		public bool IsTag(string tag) { return false; }
	}

	public class Animator : Behaviour
	{
		[System.NonSerialized] string m_State;

		public bool isInitialized { get { return isActiveAndEnabled; } }
		public float speed { get; set; } = 1f;

		public void CrossFade(string stateName, float transitionDuration) { m_State = stateName; }

		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }

		// Not in a transition, so there is no next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(null); }
	}
}
