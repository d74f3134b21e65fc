/*
 * One timed buff on a fighter. LeftTime starts at the config's BuffTime converted from
 * milliseconds to seconds, counts down in Update, and BuffMgrOL removes the buff when it reaches
 * zero. OnBegin applies the config's control action, attaches its effect to the fighter's model
 * and switches on a client status. OnEnd undoes the action and status, then Dispose frees the
 * effect and drops the fighter and config references. fighter must be set before OnBegin.
 */
using System;
using UnityEngine;
    public class BuffOL : IDisposable
    {
        public FighterOL fighter { get; set; }
        public BuffConfig Cfg { get; protected set; }  
        public long PlayerID { get; protected set; }   
        public float LeftTime { get; set; }
        protected FxNodeOL _BuffEffectNode;
        public BuffOL(long playerID, BuffConfig cfg)
        {
            Cfg = cfg;
            PlayerID = playerID;
            // For example, BuffTime 3000 gives a LeftTime of 3.0 seconds.
            LeftTime = cfg.BuffTime / 1000.0f;
        }

        public bool IsDebuff()
        {
            // Debuffs are recognised only by these three config ids.
            return Cfg.Id == 2005 || Cfg.Id == 2011 || Cfg.Id == 2012;
        }

		public virtual void OnBegin()
		{
            // A positive BuffAction is stored as a control status whose action is the id as text.
            // SetCtrlStatus also clears any skill and stops movement, and it is ignored while the
            // fighter is dead.
            if(Cfg.BuffAction > 0)
            {
                var tmpData = fighter.BHTreeData;
                FighterCtrlDataModel tmpCtrlMdl = new FighterCtrlDataModel();
                tmpCtrlMdl.m_ctrlAction = Cfg.BuffAction.ToString();
                tmpData.SetCtrlStatus(tmpCtrlMdl);//buff动作id是技能id
            }  
            if(!StrUtil.IsInvalideString(Cfg.BuffEffect))
            {
                // The effect lives as long as the buff, using the same millisecond-to-second
                // conversion.
                _BuffEffectNode = FxManagerOL.Instance.Add(fighter.modelContainerTF, Cfg.BuffEffect, FxType.Time, Cfg.BuffTime / 1000.0f);
            }
			AddBuffClientStatus();
        }

        protected virtual void AddBuffClientStatus()
        {
            // Only statuses 1 to 5 have handlers, and other values do nothing. In this class only
            // 4 and 5 change state; the rest are empty hooks for subclasses.
            switch (Cfg.ClientStatus)
            {
                case 1:
                    DoAddStealth();
                    break;
                case 2:
                    DoAddOutOfControl();
                    break;
                case 3:
                    DoAddDetention();
                    break;
                case 4:
                    DoReverseMove();
                    break;
                case 5:
                    DoDefensive();
                    break;       
            }
        }
        protected virtual void DoReverseMove()
        {
            if(fighter is HeroOL)
            {
                // Reverse movement flips the joystick, and only for HeroOL fighters.
                JoyStickMgrOL.Instance.OppositeJoyStick = true;
            }
            
        }
        protected virtual void DoDefensive()
        {
            // The player stays invincible until RemoveDefensive runs on OnEnd.
            if (fighter is PlayerOL)
            {
                (fighter as PlayerOL).DataModel.IsInvincible = true;
            }
        }
        protected virtual void DoAddStealth()
        {

        }
        protected virtual void DoAddOutOfControl()
        {

        }
        protected virtual void DoAddDetention()
        {

        }
		
        public virtual void OnEnd()
        {
            if(Cfg.BuffAction > 0)
            {
                // Clears the control status without the stop-move and skill-clear side effects of
                // SetCtrlStatus.
                fighter.BHTreeData.ClearCtrlStatus();
            }
			RemoveBuffClientStatu();
			// After this, fighter and Cfg are null, so no member that reads them can run on this
			// buff again.
			Dispose();
        }

        protected virtual void RemoveBuffClientStatu()
        {
            // Mirrors AddBuffClientStatus case for case, so each status set on begin is cleared on
            // end.
            switch (Cfg.ClientStatus)
            {
                case 1:
                    RemoveStealthStatu();
                    break;
                case 2:
                    RemoveOutOfCtlStatu();
                    break;
                case 3:
                    RemoveDetention();
                    break;
                case 4:
                    RemoveReverseMove();
                    break;
                case 5:
                    RemoveDefensive();
                    break;
            }
        }
      
        protected virtual void RemoveReverseMove()
        {
            if (fighter is HeroOL)
            {
                JoyStickMgrOL.Instance.OppositeJoyStick = false;
            }
           
        }
        protected virtual void RemoveDefensive()
        {
            if (fighter is PlayerOL)
            {
                (fighter as PlayerOL).DataModel.IsInvincible = false;
            }
        }
        protected virtual void RemoveStealthStatu()
        {

        }
        protected virtual void RemoveOutOfCtlStatu()
        {

        }
        protected virtual void RemoveDetention()
        {

        }

        public virtual void Update()
        {
            LeftTime -= Time.deltaTime;
        }
        public virtual void Reset()
        {
            // Restarts the full duration and replaces the effect. The old node is marked dead for
            // FxManagerOL to dispose, and a new one is created.
            LeftTime = Cfg.BuffTime / 1000.0f;
            if(_BuffEffectNode != null)
            {
                _BuffEffectNode.IsDead = true;
            }
            if(!StrUtil.IsInvalideString(Cfg.BuffEffect))
            {
                _BuffEffectNode = FxManagerOL.Instance.Add(fighter.modelContainerTF, Cfg.BuffEffect, FxType.Time, Cfg.BuffTime / 1000.0f);
            }
        }
        /// <summary>
        /// Marking the effect dead lets FxManagerOL dispose it on its next Update and return its
        /// object to the pool.
        /// </summary>
        public virtual void Dispose()
        {
            if(_BuffEffectNode != null)
            {
                _BuffEffectNode.IsDead = true;
                _BuffEffectNode = null;
            }   
            fighter = null;          
            Cfg = null;
        }
    }
