/*
 * Serializes ulong values through ProtoReader.ReadUInt64 and ProtoWriter.WriteUInt64; Read ignores
 * the passed-in value.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	internal sealed class UInt64Serializer : IProtoSerializer
	{
		private static readonly Type expectedType = typeof(ulong);

		public UInt64Serializer(TypeModel model)
		{
		}

		bool IProtoSerializer.RequiresOldValue { get { return false; } }

		bool IProtoSerializer.ReturnsValue { get { return true; } }

		public Type ExpectedType { get { return expectedType; } }

		public object Read(object value, ProtoReader source)
		{
			return source.ReadUInt64();
		}

		public void Write(object value, ProtoWriter dest)
		{
			// Unboxing requires a boxed ulong; any other boxed numeric type throws
			// InvalidCastException.
			ProtoWriter.WriteUInt64((ulong)value, dest);
		}
	}
}
