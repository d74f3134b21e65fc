/*
 * Lists the sound identifiers, implicitly numbered from None = 0. It covers background music,
 * per-colour death sounds, effect and UI sounds, kill-streak announcements and scene-specific
 * entries.
 */
using System.Security.Cryptography;
using UnityEngine;
//导入XML命名空间

public enum SoundType
{
    None,
    BattleBG, UIBG, RedDeath, BlueDeath, PinkDeath, YellowDeath, GreenDeath, VioletDeath, DefaultDeath,
    Explode, Put, PickProp, UseProp, EatJiaoShui, EatGhostTrap, FeiBiao, ThrowBall, Stealth, StealthBall, Jump, Shake, ButtonClick,
    LevelUp, LevelDown, LevelKeep, Kill2, Kill3, Kill4, Kill5, Kill6, Kill7, Kill8, Kill9, Kill10, FirstBlood, ShutDown,
    CountDown, CountDownFinish, GoldCollect, Achievement, PickupGold, Poke, MessageTip, Ready, Reward, Welcome, PreReday,
    Scene_Battle1,
    Scene_FireBattle1,
    Scene_IceBattle2,
    Scene_DesertBattle1,
    Scene_FactoryBattle1,
};
