/*
 * Serializes uint values by delegating to ProtoReader.ReadUInt32 and ProtoWriter.WriteUInt32,
 * ignoring any old value on read.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	internal sealed class UInt32Serializer : IProtoSerializer
	{
		private static readonly Type expectedType = typeof(uint);

		public UInt32Serializer(TypeModel model)
		{
		}

		bool IProtoSerializer.RequiresOldValue { get { return false; } }

		bool IProtoSerializer.ReturnsValue { get { return true; } }

		public Type ExpectedType { get { return expectedType; } }

		public object Read(object value, ProtoReader source)
		{
			return source.ReadUInt32();
		}

		public void Write(object value, ProtoWriter dest)
		{
			// The unboxing cast needs a boxed uint exactly; a boxed int or another numeric type
			// throws InvalidCastException.
			ProtoWriter.WriteUInt32((uint)value, dest);
		}
	}
}
