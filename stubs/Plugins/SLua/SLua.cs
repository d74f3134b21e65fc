// Stand-in for SLua (Lua scripting for Unity), as LuaMainEntry and MyLuaAPI name it. No Lua interpreter is part of
// the build and the game ships no Lua file (nor adds LuaMainEntry anywhere), so nothing is run: LuaSvr.init reports
// full progress (tick(100)) and completion at once, and start runs no script and returns null. CustomLuaClass only
// marks a class for SLua's code generator.
using System;

namespace SLua
{
	public enum LuaSvrFlag
	{
		LSF_BASIC = 0
	}

	public class LuaState
	{
		public delegate byte[] LoaderDelegate(string fn);

		public static LoaderDelegate loaderDelegate;
	}

	public class LuaSvr
	{
		public void init(Action<int> tick, Action complete, LuaSvrFlag flag = LuaSvrFlag.LSF_BASIC)
		{
			if (tick != null) tick(100);
			if (complete != null) complete();
		}

		public object start(string main)
		{
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
	public class CustomLuaClassAttribute : Attribute
	{
	}
}
