/*
 * Each frame, gathers movement from the JoyStick, or failing that from the most recently pressed
 * WASD or arrow key, plus the J, K and Space actions. The move vector is then passed to the
 * current hero's BHTreeData. A single instance is kept in Instance. Update stops at once unless
 * mEnabled is set, and while the hero is missing, dying or dead it resets the stick and sends
 * nothing. GameStart and GameOver events switch the component on and off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// joy stick manager
/// </summary>
public class JoyStickMgr : MonoBehaviour
{
	public static JoyStickMgr Instance;
	public JoyStick joystick;
	//是否摇杆方向取反
	public bool OppositeJoyStick;
	//对应事件是否被监听
	private bool eventable = false;
	/// <summary>
	/// Set only through SetEnabled. When it is false, Update turns the component off again, so
	/// setting enabled alone cannot keep it running.
	/// </summary>
	private bool mEnabled = false;
	public Vector3 joyStickDir = Vector3.zero;
	//目前四个方向键能表示四个方向的方位角是下面的数组
	private int[] keys = new int[4];
	//记录当前按下按键的栈记录
	private List<int> pressKeys = new List<int>();

	private bool OperationValid
	{
		get
		{
			var hero = Singleton<PlayerMgr>.Instance.CurHero;
			// A hero that is dying or dead takes no input.
			return hero != null && !hero.DataModel.IsDying && !hero.DataModel.IsDead;
		}
	}

	public void SetEnabled(bool value)
	{
		mEnabled = value;
		enabled = value;
	}

	//从字面意思来讲,这个Awake函数一般都会在OnEnable之前触发
	void Awake()
	{
		// A second manager destroys its own GameObject, leaving the first one as Instance.
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		// Called by hand so the listeners exist from Awake on. The eventable flag stops Unity's
		// own OnEnable call, which follows, from adding them a second time.
		OnEnable();
	}

	void OnEnable()
	{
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

		//检查方向键的按下
		CheckDirKeyDown();

		if (!OperationValid)
		{
			joystick.Reset();
			return;
		}

		joystick.UpdateTouch();

		this.CheckHeroMoveDir();

		this.CheckHeroShot();

		if (OppositeJoyStick)
		{
			joyStickDir = -joyStickDir;
		}

		// CheckHeroMoveDir already moved the stick's Y into Z, so only horizontal XZ movement
		// reaches the hero.
		joyStickDir.y = 0;

		Singleton<PlayerMgr>.Instance.CurHero.BHTreeData.SetMoveData(joyStickDir);
		
	}
	
	void OnDestroy()
	{
		OnDisable();
	}

	private void CheckHeroMoveDir()
	{
		Vector3 v3Move = Vector3.zero;
		// The stick has priority; keys apply only while the stick is inside its dead zone. A stick
		// pushed up, (0, 1), becomes world (0, 0, 1).
		if (joystick.FingerMoved)
		{
			Vector3 direction = joystick.Direction;
			v3Move.x = direction.x;
			v3Move.z = direction.y;
			v3Move.Normalize();
		}
		else if(pressKeys.Count > 0)
		{
			// Example: hold W then D and the list is [W, D], so the hero moves +x. Releasing D
			// leaves W, and the hero moves +z.
			int code = pressKeys[pressKeys.Count - 1];
			if(code == (int)KeyCodeEx.KEY_W)
			{
				v3Move.z = 1;
			}
			else if(code == (int)KeyCodeEx.KEY_S)
			{
				v3Move.z = -1;
			}
			else if(code == (int)KeyCodeEx.KEY_D)
			{
				v3Move.x = 1;
			}
			else if(code == (int)KeyCodeEx.KEY_A)
			{
				v3Move.x = -1;
			}
		}
         
        keyboardCheck();
		
		joyStickDir =  v3Move;
	}
	
	private void CheckDirKeyDown()
	{
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
		{
			// W and UpArrow share one entry, so releasing either key removes it even if the other
			// is still held.
			if (!pressKeys.Contains((int)KeyCodeEx.KEY_W))
			{
				pressKeys.Add((int)KeyCodeEx.KEY_W);
			}
		}
		else if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
		{
			if (pressKeys.Contains((int)KeyCodeEx.KEY_W))
			{
				pressKeys.Remove((int)KeyCodeEx.KEY_W);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			if (!pressKeys.Contains((int)KeyCodeEx.KEY_S))
			{
				pressKeys.Add((int)KeyCodeEx.KEY_S);
			}
		}
		else if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow))
		{
			if (pressKeys.Contains((int)KeyCodeEx.KEY_S))
			{
				pressKeys.Remove((int)KeyCodeEx.KEY_S);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			if (!pressKeys.Contains((int)KeyCodeEx.KEY_D))
			{
				pressKeys.Add((int)KeyCodeEx.KEY_D);
			}
		}
		else if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
		{
			if (pressKeys.Contains((int)KeyCodeEx.KEY_D))
			{
				pressKeys.Remove((int)KeyCodeEx.KEY_D);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if (!pressKeys.Contains((int)KeyCodeEx.KEY_A))
			{
				pressKeys.Add((int)KeyCodeEx.KEY_A);
			}
		}
		else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
		{
			if (pressKeys.Contains((int)KeyCodeEx.KEY_A))
			{
				pressKeys.Remove((int)KeyCodeEx.KEY_A);
			}
		}

	}

	private void keyboardCheck()
	{
		if (Input.GetKeyDown(KeyCode.J))
		{
			var hero =  Singleton<PlayerMgr>.Instance.CurHero;
			if (hero==null)
			{
				// Returning here also skips the K check for this frame.
				return;
			}
			hero.BHTreeData.SetSkillData(hero.DataModel.SkillCfg);
		}

		if (Input.GetKeyDown(KeyCode.K))
		{
			var hero =  Singleton<PlayerMgr>.Instance.CurHero;
			if (hero == null)
			{
				return;
			}
            hero.CastPickUpSkill();
        }
	}

	private void CheckHeroShot()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			var hero = Singleton<PlayerMgr>.Instance.CurHero;
			if (hero == null)
			{
				return;
			}
			Bomb bomb;
			// The created bomb is not used any further here.
			hero.CreateBomb(out bomb);
		}
	}

	/// <summary>
	/// 游戏开始
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnGameStartEventHandler(System.Object sender, EventArgs e) {
		enabled = true;
	}

	/// <summary>
	/// 游戏结束
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnGameOverEventHandler(System.Object sender, EventArgs e) {
		enabled = false;
		// The stored direction is cleared as well, so no input from the last frame lingers in
		// joyStickDir after the round.
		joyStickDir = Vector3.zero;
		if(Singleton<PlayerMgr>.Instance.CurHero != null)
			Singleton<PlayerMgr>.Instance.CurHero.BHTreeData.StopMove();
	}
}
