/*
 * These tests use the game's network classes directly, without GameSession, after Engine.Reset and
 * parsing the protocol tables. The first starts a loopback TCP echo peer. It connects each of the
 * four sockets in turn and sends one message on each. It then runs engine frames until a listener,
 * registered by message id, has decoded every echo. The second test creates each controller it can
 * and reads the shared dispatcher's private map by reflection. It checks that no controller
 * registered under id -1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using ProtoBuf;
using UnityEngine;
using Xunit;

// Each of the four sockets carries a message through SocketClient to a peer on 127.0.0.1 and back, and
// NetworkMgr hands the reply to the listener registered for its id.
public class SocketTests
{
	[Fact]
	public void EachSocketDeliversTheEchoedMessageToItsListener()
	{
		Engine.Reset();
		InfraTests.ParseProtocolTables();

		// Port 0 lets the system pick a free port, read back into SocketPort.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var echo = new Thread(() =>
		{
			try
			{
				// Each accepted peer gets its own background thread that copies its stream onto
				// itself, so every byte comes back unchanged; stopping the listener ends the
				// accept loop with a SocketException.
				while (true)
				{
					TcpClient peer = listener.AcceptTcpClient();
					new Thread(() => { try { peer.GetStream().CopyTo(peer.GetStream()); } catch (IOException) { } }) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) { }
		}) { IsBackground = true };
		echo.Start();

		NetworkMgr mgr = new GameObject("net").AddComponent<NetworkMgr>();
		mgr.SocketAddress = "127.0.0.1";
		mgr.SocketPort = ((IPEndPoint)listener.LocalEndpoint).Port;
		var ctrl = new GameCtrlBase();
		var got = new List<string>();
		// The array index is the socket id, which the loop checks for each message type.
		object[] sent = {
			new msg.ChangeNicknameReq { Name = "小明" },
			new room.ChatInfoReqs { PlayerId = 1, Info = "room" },
			new playroom.ChatInfoReqs { PlayerId = 2, Info = "playroom" },
			new grouproom.ChatInfoReqs { PlayerId = 3, Info = "grouproom" },
		};
		try
		{
			for (int socket = 0; socket < sent.Length; socket++)
			{
				Type type = sent[socket].GetType();
				Assert.Equal(socket, ProtocolConfig.GetSocketId(type));
				ctrl.AddMsgListener(ProtocolConfig.GetMsgId(type), data =>
				{
					// The echoed buffer's protobuf bytes are decoded back into the sent type
					// before the name or Info text is recorded.
					object read = Serializer.NonGeneric.Deserialize(type, new MemoryStream(((ByteBuffer)data).ReadProtobufBytes()));
					got.Add(type.FullName + ":" + (read is msg.ChangeNicknameReq ? ((msg.ChangeNicknameReq)read).Name : (string)type.GetProperty("Info").GetValue(read)));
				});
				mgr.SendConnect(socket);
				// Waits up to 200 tries of 10 ms sleep plus one 0.02 s engine frame, about 2 s,
				// for this socket to connect.
				for (int f = 0; f < 200 && !mgr.IsConnectedAt(socket); f++) { Thread.Sleep(10); Engine.Frame(0.02f); }
				mgr.SendProtocolMsg(sent[socket]);
			}
			// Keeps running frames until all four replies are in or the same 200 tries are used
			// up.
			for (int f = 0; f < 200 && got.Count < sent.Length; f++) { Thread.Sleep(10); Engine.Frame(0.02f); }
		}
		finally
		{
			for (int socket = 0; socket < sent.Length; socket++)
				mgr.CloseSockectAt(socket);
			listener.Stop();
		}
		// Replies from different sockets may arrive in any order, so they are sorted ordinally
		// before comparing.
		got.Sort(StringComparer.Ordinal);
		Assert.Equal(new[] { "grouproom.ChatInfoReqs:grouproom", "msg.ChangeNicknameReq:小明", "playroom.ChatInfoReqs:playroom", "room.ChatInfoReqs:room" }, got);
	}
	[Fact]
	public void EveryMessageTheControllersListenForHasAnId()
	{
		Engine.Reset();
		InfraTests.ParseProtocolTables();
		// The dispatcher is static, so all controllers created below register into this one map.
		var dispatcher = (galrera.mvc.EventDispatcher)typeof(GameCtrlBase).GetField("msgDispatcher", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		var map = (System.Collections.IDictionary)typeof(galrera.mvc.EventDispatcher).GetField("listenerMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dispatcher);
		int controllers = 0;
		foreach (Type type in typeof(GameCtrlBase).Assembly.GetTypes())
		{
			// Only subclasses with a parameterless constructor can be created here.
			if (!type.IsSubclassOf(typeof(GameCtrlBase)) || type.GetConstructor(Type.EmptyTypes) == null)
				continue;
			var ctrl = (GameCtrlBase)Activator.CreateInstance(type);
			ctrl.AddMsgListeners();
			// Checked after each controller, so the first one to add id -1 is named in the
			// failure.
			Assert.False(map.Contains(-1), type.Name + " listens for a message that no table lists");
			controllers++;
		}
		// At least five, so the test cannot pass by finding no controllers.
		Assert.True(controllers >= 5);
	}
}
