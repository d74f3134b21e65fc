// Stand-in for the namespace UnityEngine.UI: the game names it in a using directive but uses none of its types.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}
