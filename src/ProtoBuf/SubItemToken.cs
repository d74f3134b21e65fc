/*
 * An immutable struct wrapping one int that only this assembly can create or read.
 */
namespace ProtoBuf
{
	public struct SubItemToken
	{
		internal readonly int value;

		internal SubItemToken(int value)
		{
			this.value = value;
		}
	}
}
