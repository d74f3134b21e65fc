// Stand-in for UnityEngine.TextAsset: a text or binary file under Resources (.txt, .xml, .bytes, .json ...).
// text is the UTF-8 decoding of the bytes, a byte-order mark included, as in Unity.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
	}
}
