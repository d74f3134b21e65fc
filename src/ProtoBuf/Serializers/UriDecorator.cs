/*
 * Wraps a string serializer so that Uri values are stored as text. Write passes AbsoluteUri to the
 * tail, and Read turns the tail's string back into a Uri.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	internal sealed class UriDecorator : ProtoDecoratorBase
	{
		private static readonly Type expectedType = typeof(Uri);

		public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail)
		{
		}

		public override Type ExpectedType { get { return expectedType; } }

		public override bool RequiresOldValue { get { return false; } }

		public override bool ReturnsValue { get { return true; } }

		public override void Write(object value, ProtoWriter dest)
		{
			Tail.Write(((Uri)value).AbsoluteUri, dest);
		}

		public override object Read(object value, ProtoReader source)
		{
			string uriText = (string)Tail.Read(null, source);
			// An empty string reads back as null. A relative string makes the Uri constructor
			// throw UriFormatException.
			if (uriText.Length == 0)
			{
				return null;
			}
			return new Uri(uriText);
		}
	}
}
