using System.Collections;
using UnityEngine;
using model.user.dto;
using LitJson;
using SimpleJson;
using netty.core.networking.io.protocol;
using ICSharpCode.SharpZipLib.Checksums;
using System.Security.Cryptography;
using model.game.dto.map;
using Hashtable = System.Collections.Hashtable;

public delegate void HttpCallBack(JsonData obj);
public delegate void LoaderCallBack(WWW www);
public delegate void OnTotalChanged(int pageIndex);
