/*
 * Declares callback delegates for server messages, disconnects with an error flag, integer result
 * codes and dialog clicks.
 */
using System.Security.Cryptography;
using UnityEngine;
using LitJson;

public delegate void OnMsgPacket(ScBase msg);
public delegate void OnDisconnectDelegate(string msg, bool isError);
public delegate void OnCodeResult(int code);
public delegate void OnDialogClick(int flag);
