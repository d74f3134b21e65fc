/*
 * Runs the numeric keypad panel for joining a room by a six-digit number. Keypad clicks fill the
 * digit labels and build the number as an int. Join first requests a socket connection. After the
 * connection, it sends FindPlayRoomReq and waits for GoRoomInfoRes, which enters the room and
 * closes the panel. Each listener removes itself when it fires, and OnHide removes all of them, so
 * hiding the panel stops any join in progress.
 */
using UnityEngine;
using System.IO;
using galrera.mvc;
using msg;

public class RoomNumInputPanel : Mediator
{
    private GameObject closeBtn;
    private GameObject joinBtn;
    private UILabel[] nums;
    private GameObject[] inputBns;

    public RoomNumInputPanel() { }

    public override void Init()
    {
        closeBtn = GetChild("Close");
        joinBtn = GetChild("Start");

        Transform tmp = GetChild("GridNum").transform;
        int length = tmp.childCount;
        nums = new UILabel[length];
        for (int i = 0; i < length; i++)
        {
            // Each "GridNum" child holds a "v" label for one digit. InputNum indexes the labels up
            // to position 5, so at least six are needed.
            nums[i] = tmp.GetChild(i).Find("v").GetComponent<UILabel>();
        }

        tmp = GetChild("GridInput").transform;
        length = tmp.childCount;
        inputBns = new GameObject[length];
        for (int i = 0; i < length; ++i)
        {
            inputBns[i] = tmp.GetChild(i).gameObject;
        }
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
    }

    /// <summary>
    /// This dedicated sender owns the socket and protocol listeners added during a join; they are
    /// registered and removed only through it.
    /// </summary>
    GameCtrlBase msgSender = new GameCtrlBase(); //这里专门用于发送加入房间的消息

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(joinBtn, true).onClick = ClickJoin;
        for (int i = 0; i < inputBns.Length; i++)
        {
            UIEventListener.Get(inputBns[i], true).onClick = ClickInputBn;
        }
        // Every time the panel opens, it starts with blank digits and a zero room number.
        ClearNums();
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(joinBtn, true).onClick = null;
        for (int i = 0; i < inputBns.Length; i++)
        {
            UIEventListener.Get(inputBns[i], true).onClick = null;
        }
        //下面是额外处理鸟，这些操作统一放在OnHide
        msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), OnFindPlayRoomResult);
        msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResResult);
        msgSender.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);
    }

    private void ClickJoin(GameObject go)
    {
        // editIndex reaches 6 only after six digits, so a shorter entry is rejected with a
        // message.
        if (editIndex < 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("房间号输入错误!", PopType.Common);
            return;
        }
        Debug.Log("roomNUm:" + this.roomNum);
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
        // The connected handler is added before the connect request is sent, so it is in place
        // when the connection is reported.
        msgSender.AddListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);
        msgSender.SendMessage(GameEvent.CONNECT_SOCKET);
    }

    //socket连接成功
    private void onConnectedHandler(object data)
    {
        Debug.Log("RoomNumInputPanel.onConnectedHandler 成功");
        // Removing the handler here makes it run once per join attempt.
        msgSender.RemoveListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);
       
        msgSender.AddMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), OnFindPlayRoomResult);
        FindPlayRoomReq req = new FindPlayRoomReq();
        req.PlayRoomId = this.roomNum;
        msgSender.SendProtocol<FindPlayRoomReq>(req);

        // GoRoomInfoRes is registered without a matching request here. It finishes the join in
        // OnGoRoomInfoResResult.
        msgSender.AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResResult);
    }
    
    private void OnGoRoomInfoResResult(object e)
    {
        Debug.Log("roomNumInput.OnGoRoomInfoResResult()");
        msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResResult);
        if (e is ByteBuffer)
        {
            ByteBuffer buffer = (ByteBuffer)e;
            // The buffer is not read. Receiving the message is enough to trigger ENTER_ROOM for a
            // play room.
            msgSender.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.PLAYROOM);
            OnCloseBtnClick(null);
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        }
    }

    private void OnFindPlayRoomResult(object e)
    {        
		msgSender.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), OnFindPlayRoomResult);
		if(e is ByteBuffer)
		{
            ByteBuffer buffer = (ByteBuffer)e;
            FindPlayRoomRes res = ProtoBuf.Serializer.Deserialize<FindPlayRoomRes>(new MemoryStream(buffer.ReadProtobufBytes()));
            Debug.Log("RoomNumInput.OnFindPlayRoomResult:"+ res.Code);
            // A room that cannot be entered gets a message and the operating panel closes. The
            // GoRoomInfoRes listener is left registered until OnHide.
            if (res.Code != GoPlayRoomCode.YES_ENTRANCE)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("房间不存在!", PopType.Common);
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
            }
            Debug.Log("self id:" +LocalDataMgr.PlayerId);
		}
    }

    /** 0~11 (0~8为数字1~9，9为清空，10为数字0，11为退格) */
    private void ClickInputBn(GameObject go)
    {
        // Clicks on objects outside inputBns return -1 and are ignored.
        int index = FindInputIndex(go);
        if (index >= 0)
        {
            switch (index)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    this.InputNum(index + 1);
                    break;
				case 9:
					ClearNums();
					break;
				case 10:
					InputNum(0);
					break;
                case 11:
                    DeleteOne();
                    break;
                default:
                    break;
            }
        }
    }

    /**输入号码*/
    private void InputNum(int num)
    {
        if (editIndex >= 0 && editIndex < 6)
        {
            nums[editIndex].text = num.ToString();
            // Each digit is weighted by its position. Typing 1,2,3,4,5,6 gives 100000 + 20000 +
            // 3000 + 400 + 50 + 6 = 123456. A leading 0 adds nothing, so 0,1,2,3,4,5 gives 12345.
            roomNum += num * (int)Mathf.Pow(10, 5 - editIndex);
            editIndex++;
            if (editIndex >= 6)
            {
                editIndex = 6;
            }
        }
    }

    /**清除号码*/
    private void ClearNums()
    {
        for (int i = 0; i < nums.Length; i++)
        {
            nums[i].text = string.Empty;
        }
        this.roomNum = 0;
        this.editIndex = 0;
    }

    /**删除一个号码*/
    private void DeleteOne()
    {
        if (editIndex > 0 && editIndex <= 6)
        {
            // The last digit is read back from its label and its weight is subtracted again.
            // Deleting from 123456 removes 6 × 10^0 and leaves 123450 with editIndex 5.
            int numValue = int.Parse(nums[editIndex - 1].text);
            nums[editIndex - 1].text = string.Empty;
            roomNum -= numValue * (int)Mathf.Pow(10, 5 - (editIndex - 1));
            editIndex--;
            if (editIndex < 0)
            {
                editIndex = 0;
            }
        }
    }

    /**查找输入框*/
    private int FindInputIndex(GameObject go)
    {
        for (int i = 0; i < inputBns.Length; i++)
        {
            if (inputBns[i] == go)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// editIndex counts the digits entered so far (0 to 6) and is also the next label to fill.
    /// </summary>
    private int editIndex = 0;
    private int roomNum = 0;   
}
