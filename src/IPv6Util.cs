using System.Net;
using System.Net.Sockets;

/// <summary>
/// 按服务器地址建 socket：地址只解析到 IPv6（IPv6-only 网络）时用 IPv6 socket，否则用 IPv4。
/// </summary>
public class IPv6Util
{
	/// <summary>
	/// realIP 是要连接的地址（解析后的 IP 字符串）
	/// </summary>
	public static Socket GetSocket(string host, string port, out string realIP)
	{
		IPAddress address;
		if (!IPAddress.TryParse(host, out address))
		{
			IPAddress[] list = Dns.GetHostAddresses(host);
			address = list[0];
			foreach (IPAddress a in list)
			{
				if (a.AddressFamily == AddressFamily.InterNetwork)
				{
					address = a;
					break;
				}
			}
		}
		realIP = address.ToString();
		return new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
	}
}
