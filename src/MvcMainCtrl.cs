/*
 * Root controller that owns the child controllers. Initialize registers each child as a singleton
 * and adds every child's listeners before any child's Initialize runs, then sends INIT. Message
 * listeners on GameCtrlBase children are attached only once ON_CONFIG_LOADED arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using galrera.mvc;

public class MvcMainCtrl : Controller
{
    private List<Controller> ctrlList;

    public MvcMainCtrl()
    {
        ctrlList = new List<Controller>();
    }

    private void RegisterCtrls()
    {
        AddCtrl(new LoginCtrl());
    }

    private void AddCtrl(Controller ctrl)
    {
        this.AddSingleton<Controller>(ctrl);
        ctrlList.Add(ctrl);
    }

    public override void Initialize()
    {
        base.Initialize();

        RegisterCtrls();

        int count = ctrlList.Count;
        // All children get listeners before any initializes, so a message sent from one child's
        // Initialize can reach listeners already added by the others.
        for (int i = 0; i < count; ++i)
        {
            Controller ctrl = ctrlList[i];
            ctrl.AddListeners();
        }

        for (int i = 0; i < count; ++i)
        {
            Controller ctrl = ctrlList[i];
            ctrl.Initialize();
        }

        this.AddListener(GameEvent.ON_CONFIG_LOADED, onConfigLoaded);
        SendMessage(galrera.mvc.Event.INIT);
    }

    public override void Dispose()
    {
        int count = ctrlList.Count;
        for (int i = 0; i < count; ++i)
        {
            Controller ctrl = ctrlList[i];
            // Every child loses its singleton entry and listeners before any child is disposed,
            // mirroring the two passes in Initialize.
            this.RemoveSingleton(ctrl);
            ctrl.RemoveListeners();
        }

        for (int i = 0; i < count; ++i)
        {
            Controller ctrl = ctrlList[i];
            ctrl.Dispose();
        }

        ctrlList = null;

        base.Dispose();
    }

    private void onConfigLoaded(object e)
    {
        // The handler removes itself first, so message listeners are attached once even if
        // ON_CONFIG_LOADED is sent again.
        this.RemoveListener(GameEvent.ON_CONFIG_LOADED, onConfigLoaded);
        int count = ctrlList.Count;
        for (int i = 0; i < count; ++i)
        {
            Controller ctrl = ctrlList[i];
            if (ctrl is GameCtrlBase)
            {
                GameCtrlBase gameCtrlBase = (GameCtrlBase)ctrl;
                gameCtrlBase.AddMsgListeners();
            }
        }
    }
}
