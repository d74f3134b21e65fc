using UnityEngine;

public static class LayerUtil
{
    /// <summary>
    /// Puts the object and all its descendants, inactive ones included, on the layer.
    /// </summary>
    public static void SetLayer(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetLayer(trans.GetChild(i), layer);
        }
    }
}
