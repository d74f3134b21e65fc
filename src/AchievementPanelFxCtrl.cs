/*
 * Holds four UV vectors and applies one by setting the main texture offset of a GameObject's
 * MeshRenderer material, using only the vector's z and w. An exception, such as one from a missing
 * renderer, is logged instead of thrown.
 */
using System;
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 成就界面特效管理
/// </summary>
public class AchievementPanelFxCtrl
{
    //无敌UV
    public static Vector4 godUV = new Vector4(0.5f, 0.5f, 0.5f, 1f);
    //mvp UV;
    public static Vector4 mvpUV = new Vector4(0.5f, 0.5f, 0f,0.5f);
    //连杀UV；
    public static Vector4 linkKillUV = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
    //中突UV；
    public static Vector4 killUV = new Vector4(0.5f, 0.5f, 1f, 0f);

    public static void SetUV(GameObject go,Vector4 UV)
    {
        try
        {
            Material mat = go.GetComponent<MeshRenderer>().material;
            mat.SetTextureOffset("_MainTex",new Vector2(UV.z,UV.w));
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }
	
}
