/*
 * Reads and writes ushort values by calling ProtoReader.ReadUInt16 and ProtoWriter.WriteUInt16
 * directly; the previous value is ignored and the read result replaces it.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	internal class UInt16Serializer : IProtoSerializer
	{
		private static readonly Type expectedType = typeof(ushort);

		public UInt16Serializer(TypeModel model)
		{
		}

		bool IProtoSerializer.RequiresOldValue { get { return false; } }

		bool IProtoSerializer.ReturnsValue { get { return true; } }

		/// <summary>
		/// These members are virtual here, unlike in the sealed 32-bit and 64-bit serializers, so a
		/// subclass can override them.
		/// </summary>
		public virtual Type ExpectedType { get { return expectedType; } }

		public virtual object Read(object value, ProtoReader source)
		{
			return source.ReadUInt16();
		}

		public virtual void Write(object value, ProtoWriter dest)
		{
			ProtoWriter.WriteUInt16((ushort)value, dest);
		}
	}
}
