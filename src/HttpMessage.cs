/*
 * Declares callbacks that receive parsed JSON, a finished WWW load, or a changed page index.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;
using Hashtable = System.Collections.Hashtable;

public delegate void HttpCallBack(JsonData obj);
public delegate void LoaderCallBack(WWW www);
public delegate void OnTotalChanged(int pageIndex);
