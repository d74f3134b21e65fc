// Stand-in for UnityEngine.Shader: a named shader asset (the game only passes shaders around).
namespace UnityEngine
{
	public class Shader : Object
	{
		internal Shader() { }
	}
}
