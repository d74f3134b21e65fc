using System.Security.Cryptography;
using UnityEngine;
using netty.core.networking.io.protocol;
using netty.communication.protocol.login.dto;
using netty.communication.protocol.login.constant;
using netty.communication.protocol.common.dto;
using netty.communication.protocol.common.constant;
using netty.communication.protocol.battle.dto;
using netty.communication.protocol.battle.constant;
using netty.communication.protocol.battle.dto.logic;
using netty.communication.protocol.battle.dto.logic.skill;
using netty.communication.protocol.battle.dto.display;
using netty.communication.protocol.battle.dto.display.skill;
using netty.communication.protocol.battle.dto.sync;
using LitJson;

/// <summary>
/// Handler for one incoming server message, received as its ScBase base type.
/// </summary>
public delegate void OnMsgPacket(ScBase msg);
/// <summary>
/// Reports a disconnect with its message text; isError marks whether it came from an error.
/// </summary>
public delegate void OnDisconnectDelegate(string msg, bool isError);
/// <summary>
/// Result callback carrying only an integer code.
/// </summary>
public delegate void OnCodeResult(int code);
public delegate void OnDialogClick(int flag);
