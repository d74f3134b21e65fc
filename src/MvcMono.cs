/*
 * Unity component hosting MvcMainCtrl: Awake initializes it, Start, focus changes and quit are
 * forwarded as GameEvent messages, and OnDestroy disposes it.
 */
using UnityEngine;

public class MvcMono : MonoBehaviour
{
    private MvcMainCtrl ctrl = new MvcMainCtrl();

    private void Awake()
    {
        ctrl.Initialize();
    }

    private void Start()
    {
        ctrl.SendMessage(GameEvent.ON_START_GAME);
    }

    private void OnApplicationQuit()
    {
        ctrl.SendMessage(GameEvent.ON_QUIT_GAME);
    }

    private void OnDestroy()
    {
        ctrl.Dispose();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        ctrl.SendMessage(GameEvent.ON_APPLICATION_FOCUS, focusStatus);
    }
}
