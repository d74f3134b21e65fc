/*
 * Turns touch joystick and keyboard input into the local hero's movement and actions each frame.
 * Update runs only while mEnabled is set and a live hero has been given through SetHero. It reads
 * the joystick and falls back to the most recently pressed held arrow or WASD key, optionally
 * flips the direction, sends bomb, needle and skill requests on key presses, and hands the
 * flattened direction to the hero. GameOver turns the component off through SetEnabled(false), and
 * GameStart re-enables the component.
 */
using UnityEngine;
using System.Collections.Generic;
using LocalMsg;
using System;

public class JoyStickMgrOL : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances destroy their GameObject.
    /// </summary>
    public static JoyStickMgrOL Instance;
    public JoyStick joystick;
    Vector3 joyStickDir = Vector3.zero;
    private float bigChangeTimeOffset = 0;
    Vector3 lastJoystickDir = Vector3.zero;

    private bool OperationValid
    {
        get
        {
            return hero != null && hero.IsAlive();
        }
    }
    /// <summary>
    /// When set, the computed direction is negated before it reaches the hero.
    /// </summary>
    public bool OppositeJoyStick;
    /// <summary>
    /// Guards event registration, because OnEnable runs both from Awake and from Unity itself.
    /// </summary>
    bool eventable = false;
    bool mEnabled = false;
    private HeroOL hero;
    /// <summary>
    /// Held direction keys in press order: 0 up, 1 down, 2 right, 3 left. The last entry decides
    /// the keyboard direction.
    /// </summary>
    List<int> pressKeys = new List<int>();

    public void SetHero(HeroOL hero)
    {
        this.hero = hero;
    }

    public void SetEnabled(bool value)
    {
        mEnabled = value;
        // Update turns the component off again while mEnabled is false. Enabling the component
        // without SetEnabled(true), as OnGameStartEventHandler does, therefore lasts only one
        // frame.
        this.enabled = value;
    }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        // Called directly here. The eventable flag keeps Unity's own OnEnable call after Awake
        // from registering the listeners twice.
        OnEnable();
    }

    void OnEnable()
    {
        // Otherwise, keys held while the component was disabled would stay in the list.
        pressKeys.Clear();
        if (!eventable)
        {
            eventable = true;
            Singleton<EventManager>.Instance.AddEventListener("GameStart", OnGameStartEventHandler);
            Singleton<EventManager>.Instance.AddEventListener("GameOver", OnGameOverEventHandler);
        }
    }

    void OnDisable()
    {
        // The hero reference is dropped on disable, so SetHero must be called again before input
        // moves anything.
        hero = null;
        if (eventable)
        {
            eventable = false;
            Singleton<EventManager>.Instance.RemoveEventListener("GameStart", OnGameStartEventHandler);
            Singleton<EventManager>.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);
        }
    }

    void Update()
    {
        if (!mEnabled)
        {
            this.enabled = false;
            return;
        }
        // Key state is tracked before the hero check, so presses and releases are not missed while
        // there is no live hero.
        CheckDirKeyDown();
        if (!OperationValid)
        {
            joystick.Reset();
            return;
        }

        joystick.UpdateTouch();

        CheckHeroMoveDir();

        if (OppositeJoyStick)
        {
            joyStickDir = -joyStickDir;
        }

        CheckSendMoveToServer();


        CheckHeroShot();

        if (hero != null)
        {
            joyStickDir.y = 0;
            hero.SetMoveDir(joyStickDir);
            // In PlayRoom mode, while the hero moves, SetMoveTime is called at once and then at
            // most once per real-time second. For example, steady movement from 10.0 s calls it at
            // 10.0 and then on the first frame at or after 11.0.
            if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom && joyStickDir.magnitude != 0) {
                if (lastMoveTime == 0) {
                    RoomModeData.Instance.SetMoveTime();
                    lastMoveTime = Time.realtimeSinceStartup;
                } else if (Time.realtimeSinceStartup - lastMoveTime >= 1) {
                    RoomModeData.Instance.SetMoveTime();
                    lastMoveTime = Time.realtimeSinceStartup;
                }
            } 
        }
    }
    float lastMoveTime = 0;

	void OnDestroy()
	{
		// Unregisters the listeners; the eventable flag makes a second call after OnDisable do
		// nothing.
		OnDisable ();
	}
    void CheckHeroMoveDir()
    {
        Vector3 inputDir = Vector3.zero;
        // Touch wins over keys, and the joystick's 2D y becomes world z.
        if (joystick.FingerMoved)
        {
            Vector3 dir = joystick.Direction;
            inputDir.x = dir.x;
            inputDir.z = dir.y;
            inputDir.Normalize();
        }
        else
        {
            if (pressKeys.Count > 0)
            {
                // Only the latest held key counts. Holding W then pressing D gives [0,2] and a +x
                // move; releasing D goes back to +z.
                int idx = pressKeys[pressKeys.Count - 1];
                if (idx == 0)
                {
                    inputDir.z = 1f;
                }
                else if (idx == 1)
                {
                    inputDir.z = -1f;
                }
                else if (idx == 2)
                {
                    inputDir.x = 1f;
                }
                else if (idx == 3)
                {
                    inputDir.x = -1f;
                }
            }
        }

        // Action keys are polled here, so J and K respond only on frames where the hero is alive.
        keyboardCheck();

        joyStickDir = inputDir.normalized;
    }

    void CheckSendMoveToServer()
    {
        if (OperationValid)
        {
            return;
        }

        bigChangeTimeOffset += Time.deltaTime;
        if (bigChangeTimeOffset > Time.fixedDeltaTime)
        {
            bigChangeTimeOffset = 0f;

            float dis = (int)Vector3.Angle(joyStickDir, lastJoystickDir);

            if (dis >= 2f)
            {
            }
            lastJoystickDir = joyStickDir;
        }

    }

    void CheckDirKeyDown()
    {
        // Each direction is added at most once on key down and removed on key up. W and the up
        // arrow share index 0, so releasing either one removes it even while the other is still
        // held.
        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (!pressKeys.Contains(0))
                pressKeys.Add(0);
        }
        else if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            if (pressKeys.Contains(0))
                pressKeys.Remove(0);
        }

        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (!pressKeys.Contains(1))
                pressKeys.Add(1);
        }
        else if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            if (pressKeys.Contains(1))
                pressKeys.Remove(1);
        }

        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (!pressKeys.Contains(2))
                pressKeys.Add(2);
        }
        else if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            if (pressKeys.Contains(2))
                pressKeys.Remove(2);
        }

        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (!pressKeys.Contains(3))
                pressKeys.Add(3);
        }
        else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            if (pressKeys.Contains(3))
                pressKeys.Remove(3);
        }
    }

    void keyboardCheck() {
        if (hero != null) {
            if (Input.GetKeyDown(KeyCode.J)) //cast skill 1
            {
                hero.BHTreeData.SetSkillData(hero.DataModel.SkillCfg);
            }
            if (Input.GetKeyDown(KeyCode.K)) //use needle
            {
                NetworkMgr.Instance.SendPlayerUseNeedleReq();
            }
        }
    }

    void CheckHeroShot()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Only a request is sent; no bomb is created locally here.
            NetworkMgr.Instance.SendPlayerPlaceBombReq(hero,false);
        }
    }

    private void OnGameStartEventHandler(object sender, System.EventArgs e)
    {
        this.enabled = true;
    }

    private void OnGameOverEventHandler(object sender, System.EventArgs e)
    {
        SetEnabled(false);
        joyStickDir = Vector3.zero;
    }
}
