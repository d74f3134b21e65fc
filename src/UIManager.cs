/*
 * Keeps one UIBase instance per panel name and is the entry point for showing and closing panels.
 * ShowUI and CloseUI look the name up in UIDict, record the visible state in ShowPanelNameDict,
 * delegate to the panel's own ShowUI or CloseUI, then fire OnPanelShow or OnPanelHide through
 * EventManager. A panel loading its prefab for the first time calls back into AddChild, which
 * hangs it under the scene's UI Root. The first ShowUI also adjusts the UIRoot scale once. ShowUI
 * and CloseUI ignore names not registered in UIDict.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIManager : Singleton<UIManager>
    {
        private Transform uiParent;
        private bool IsInited = false;
        /// <summary>
        /// Filled once in the constructor; keys are GamePanelResName constants and values are the
        /// panel objects reused for every show and close.
        /// </summary>
        public  Dictionary<string,UIBase> UIDict = new Dictionary<string, UIBase>();
        /// <summary>
        /// Holds only names shown at least once: true while shown, false after CloseUI or
        /// CloseAllUI. A name never shown has no entry at all.
        /// </summary>
        public Dictionary<string ,bool> ShowPanelNameDict = new Dictionary<string, bool>();
        //GameObject: UIRoot object in scene
        private Transform UIParent
        {
            get 
            {
                // Unity's overloaded == also treats a destroyed Transform as null, so the root is
                // found by name again after the old one is destroyed; otherwise GameObject.Find
                // runs only on first access.
                if(uiParent == null)
                {
                    GameObject go = GameObject.Find("UI Root");
                    uiParent = go.transform;
                }
                return uiParent;
            }
        }

        /// <summary>
        /// Counts entries flagged true, that is panels shown through ShowUI and not closed through
        /// this class since; a panel hidden by RemoveChild or by calling UIBase.CloseUI directly is
        /// still counted.
        /// </summary>
        public int GetOpenPanelCount()
        {
            int counter = 0;
            foreach( KeyValuePair<string , bool> kv in ShowPanelNameDict)
            {
                if( kv.Value == true)
                {
                    counter ++;
                }
            }
            return counter;
        }

        /// <summary>
        /// Returns false both for a closed panel and for a name never shown, since only ShowUI
        /// creates entries.
        /// </summary>
        public bool IsPanelShow(string panelName)
        {
            bool result = false;
            if(ShowPanelNameDict.ContainsKey(panelName))
            {
                result = ShowPanelNameDict[panelName];
            }
            return result;
        }

        /// <summary>
        /// Each panel object is created here, but its GameObject is loaded only on its first
        /// ShowUI. Dictionary.Add throws ArgumentException on a repeated key, so every constant
        /// used must have a distinct value; a panel not added here is ignored by ShowUI.
        /// </summary>
        public UIManager()
        {
            UIDict.Add(GamePanelResName.LoginPanel, new LoginPanel());
            UIDict.Add(GamePanelResName.DeadPanel, new DeadPanel());
            UIDict.Add(GamePanelResName.EndPanel, new EndPanel());
            UIDict.Add(GamePanelResName.EndPanelOL, new EndPanelOL());
            UIDict.Add(GamePanelResName.LoadingPanel, new LoadingPanel());
            UIDict.Add(GamePanelResName.RankPanel, new RankPanel());
            UIDict.Add(GamePanelResName.UserPanel, new UserPanel());
            UIDict.Add(GamePanelResName.RegisterPanel, new RegisterPanel());
            UIDict.Add(GamePanelResName.DialogPanel, new DialogPanel());
            UIDict.Add(GamePanelResName.ConfirmPanel, new ConfirmPanel());
            UIDict.Add(GamePanelResName.SecurityPanel, new SecurityPanel());
            UIDict.Add(GamePanelResName.OperationTipsPanel, new OperationTipsPanel());
            UIDict.Add(GamePanelResName.ChangeBindPanel, new ChangeBindPanel());
            UIDict.Add(GamePanelResName.GetCodePanel1, new GetCodePanel1());
            UIDict.Add(GamePanelResName.GetCodePanel2, new GetCodePanel2());
            UIDict.Add(GamePanelResName.ChangeNamePanel, new ChangeNamePanel());
            UIDict.Add(GamePanelResName.ChangePasswordPanel, new ChangePasswordPanel());
            UIDict.Add(GamePanelResName.PhotoPanel, new PhotoPanel());
			UIDict.Add(GamePanelResName.NewLoginPanel, new NewLoginPanel());
			UIDict.Add (GamePanelResName.RankTipsPanel, new RankTipsPanel ());
			UIDict.Add (GamePanelResName.LevelTipsPanel, new LevelTipsPanel ());
			UIDict.Add (GamePanelResName.OperatingPanel, new OperatingPanel ());
			UIDict.Add (GamePanelResName.ResLoadingPanel, new ResLoadingPanel ());
			UIDict.Add (GamePanelResName.PolicyPanel, new PolicyPanel ());
			UIDict.Add (GamePanelResName.NoticePanel, new NoticePanel ());
			UIDict.Add (GamePanelResName.CombatGainsPanel, new CombatGainsPanel ());
			UIDict.Add (GamePanelResName.LevelDescriptionPanel, new LevelDescriptionPanel ());
			UIDict.Add (GamePanelResName.GuidePanel, new GuidePanel ());
			UIDict.Add (GamePanelResName.PersonalCenterPanel, new PersonalCenterPanel ());
			UIDict.Add (GamePanelResName.PaoPaoHelpPopPanel, new PaoPaoHelpPopPanel ());
			UIDict.Add (GamePanelResName.MiniDialogPopPanel, new MiniDialogPopPanel ());
			UIDict.Add (GamePanelResName.BigDialogPopPanel, new BigDialogPopPanel ());
			UIDict.Add (GamePanelResName.GameDialogPopPanel, new GameDialogPopPanel ());
			UIDict.Add (GamePanelResName.UserInfoPopPanel, new UserInfoPopPanel ());
			UIDict.Add (GamePanelResName.HeadIconsPopPanel, new HeadIconsPopPanel ());
			UIDict.Add (GamePanelResName.UploadPicturePopPanel, new UploadPicturePopPanel ());
			UIDict.Add (GamePanelResName.RecordVoicePopPanel, new RecordVoicePopPanel ());
			UIDict.Add (GamePanelResName.LikeCheckPopPanel, new LikeCheckPopPanel ());
			UIDict.Add (GamePanelResName.MessageHelpPopPanel, new MessageHelpPopPanel ());
			UIDict.Add (GamePanelResName.MessageReportPopPanel, new MessageReportPopPanel ());
			UIDict.Add (GamePanelResName.RelationPanel, new RelationPanel ());
			UIDict.Add (GamePanelResName.FindFriendPopPanel, new FindFriendPopPanel ());
			UIDict.Add (GamePanelResName.TechniqueScoreHelpPopPanel, new TechniqueScoreHelpPopPanel ());
			UIDict.Add (GamePanelResName.AddressBookPopPanel, new AddressBookPopPanel ());
			UIDict.Add (GamePanelResName.MagicRoomPanel, new MagicRoomPanel ());
			UIDict.Add (GamePanelResName.MagicRoomGoodsPopPanel, new MagicRoomGoodsPopPanel ());
			UIDict.Add (GamePanelResName.SignPanel, new SignPanel ());
			UIDict.Add (GamePanelResName.SignByMoneyPopPanel, new SignByMoneyPopPanel ());
			UIDict.Add (GamePanelResName.SignGotAwardPopPanel, new SignGotAwardPopPanel ());
			UIDict.Add (GamePanelResName.SignAccumulativeAwardPanel, new SignAccumulativeAwardPanel ());
			UIDict.Add (GamePanelResName.MoneyContentPopPanel, new MoneyContentPopPanel ());
			UIDict.Add (GamePanelResName.PaoPaoTangPanel, new PaoPaoTangPanel ());
			UIDict.Add (GamePanelResName.InvitePhoneUserPanel, new InvitePhoneUserPanel ());
			UIDict.Add (GamePanelResName.RemarkEditPopPanel, new RemarkEditPopPanel ());
			UIDict.Add (GamePanelResName.AchievementPanel, new AchievementPanel ());
			UIDict.Add (GamePanelResName.PickupTipsPanel, new PickupTipsPanel ());
			UIDict.Add (GamePanelResName.ActivityPanel, new ActivityPanel ());
			UIDict.Add (GamePanelResName.Activity2Panel, new Activity2Panel ());
			UIDict.Add (GamePanelResName.Activity3Panel, new Activity3Panel ());
			UIDict.Add (GamePanelResName.OnlineStartPanel, new OnlineStartPanel ());
			UIDict.Add (GamePanelResName.OnlineGamePanel, new OnlineGamePanel ());
			UIDict.Add (GamePanelResName.OnlineContinuePanel, new OnlineContinuePanel ());
			UIDict.Add (GamePanelResName.JoystickPanel, new JoystickPanel ());
			UIDict.Add (GamePanelResName.RoomModePanel, new RoomModePanel ());
			UIDict.Add (GamePanelResName.RoomCreatePanel, new RoomCreatePanel ());
			UIDict.Add (GamePanelResName.RoomNumInputPanel, new RoomNumInputPanel ());
			UIDict.Add (GamePanelResName.RoomReadyPanel, new RoomReadyPanel ());
			UIDict.Add (GamePanelResName.EndPanelOLRoom, new EndPanelOLRoom ());
			UIDict.Add (GamePanelResName.WaitingPlayRoomPanel, new WaitingPlayRoomPanel ());
			UIDict.Add (GamePanelResName.PlayRoomContinuePanel, new PlayRoomContinuePanel ());
			UIDict.Add (GamePanelResName.MailPanel, new MailPanel());
			UIDict.Add (GamePanelResName.MailPopPanel, new MailPopPanel());
			UIDict.Add (GamePanelResName.TeamRoomModePanel, new TeamRoomModePanel());
			UIDict.Add (GamePanelResName.TeamInvitePanel, new TeamInviteModePanel());
			UIDict.Add (GamePanelResName.TeamEndPanel, new TeamEndPanel());
			UIDict.Add (GamePanelResName.TeamInviteAcceptPanel, new TeamInviteAcceptPanel());
			UIDict.Add (GamePanelResName.TeamGameContinuePanel, new TeamGameContinuePanel());
			UIDict.Add (GamePanelResName.TeamMatchPanel, new TeamMachingPanel());
        }
        //Call when first UI Show
        private void InitScreen()
        {
            // The flag is set before the UIRoot check, so if no UIRoot exists at the first ShowUI
            // the scale is never computed afterwards.
            IsInited = true;
            if(UIRoot.list.Count > 0)
            {
                UIRoot uiroot = UIRoot.list[0];
                // Only landscape screens are adjusted. Example: a 2340x1080 screen gives about
                // 2.167; a 1280x720 manual size gives about 1.778; offsetScale becomes about 0.82.
                // With a screen of the same ratio as the manual size it is 1.
                if(Screen.width > Screen.height)
                {
                    float screenScale = (float)Screen.width / (float)Screen.height;
                    float uiScale = (float)uiroot.manualWidth / (float)uiroot.manualHeight;
                    uiroot.offsetScale = uiScale / screenScale;
                }
            }
        }
        
        public void ShowUI(string uibaseName , object arg = null)
        {
            if(!IsInited)
            {
                InitScreen();
            }
            if(UIDict.ContainsKey(uibaseName))
            {
                UIBase ui = UIDict[uibaseName];
                // The flag is set before the panel's ShowUI runs, so the panel's Init already sees
                // itself as shown.
                if(ShowPanelNameDict.ContainsKey(uibaseName))
                {
                   ShowPanelNameDict[uibaseName] = true;
                }
                else
                {
                    ShowPanelNameDict.Add(uibaseName, true);
                }

                ui.ShowUI(uibaseName, arg);
                // Fired after the panel's ShowUI returns, so listeners find its GameObject active.
                Singleton<EventManager>.Instance.FireEvent("OnPanelShow", uibaseName);
            }
        }

        public void CloseUI(string uibaseName)
        {
            if(UIDict.ContainsKey(uibaseName))
            {
                UIBase ui = UIDict[uibaseName];

                // The panel is deactivated even if it was never flagged; the flag is only updated
                // when an entry already exists.
                ui.CloseUI();
                if(ShowPanelNameDict.ContainsKey(uibaseName))
                {
                    ShowPanelNameDict[uibaseName] = false;
                }

                Singleton<EventManager>.Instance.FireEvent("OnPanelHide", uibaseName);
            }
        }

        /// <summary>
        /// Used by UIBase when a panel prefab is first loaded; the object is activated even if it
        /// is not moved.
        /// </summary>
        public void AddChild(GameObject displayOjbect)
        {
            if(!displayOjbect.activeSelf)
            {
                displayOjbect.SetActive(true);
            }
            // An object that already has a parent stays where it is, keeping its position and
            // scale; only root-level objects are moved under UI Root.
            if(displayOjbect.transform.parent != null)
            {
                return;
            }
            // Assigning parent keeps the world position, so local position and scale are reset
            // afterwards to put the panel at the root's origin at unit scale.
            displayOjbect.transform.parent = UIParent;
            displayOjbect.transform.localPosition = Vector3.zero;
            displayOjbect.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Does not touch ShowPanelNameDict or fire events, so a panel hidden or destroyed this way
        /// still counts as shown.
        /// </summary>
        public void RemoveChild(GameObject displayObject , bool onlyHide = true)
        {
            if(onlyHide)
            {
                displayObject.SetActive(false);
            }
            else
            {
                GameObject.DestroyImmediate(displayObject);
            }
        }

        public bool HasShow( string uiName)
        {
            bool result = false;
            if(ShowPanelNameDict.ContainsKey(uiName))
            {
                result = ShowPanelNameDict[uiName];
            }

            return result;
        }

        /// <summary>
        /// Only panels shown at least once are closed, including ones already flagged false. Unlike
        /// CloseUI, no OnPanelHide event is fired.
        /// </summary>
        public void CloseAllUI()
        {
            foreach(KeyValuePair<string,UIBase> kv in this.UIDict)
            {
                string uiName = kv.Key ;
                UIBase ui = UIDict[uiName];
                if(ShowPanelNameDict.ContainsKey(uiName))
                {
                    ui.CloseUI();
                    ShowPanelNameDict[uiName] = false;
                }
            }
            
        }

        /// <summary>
        /// True only when the login panel object is active and it is the single panel flagged open.
        /// Its m_gameobj is read directly, so the login panel must have been shown at least once
        /// before this is called.
        /// </summary>
        public bool IsInLoginPanel()
        {
            UIBase ub;
            Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.LoginPanel, out ub);
            if(ub.m_gameobj.activeSelf && GetOpenPanelCount() == 1)
                return true;

            return false;
        }
    }
