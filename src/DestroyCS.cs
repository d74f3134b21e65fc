/*
 * Runs onDestroy, if set, when Unity destroys the GameObject it is attached to.
 */
using UnityEngine;

/// <summary>
/// 挂在GameObject上，物体被销毁时(包括切场景时)通知onDestroy
/// </summary>
public class DestroyCS : MonoBehaviour
{
    public System.Action onDestroy;

    void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}
