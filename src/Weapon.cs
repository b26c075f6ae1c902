/*
 * Holds one weapon's settings as public fields that Unity serializes and shows in the Inspector,
 * grouped by Header attributes into stats, properties, audio, shop, upgrade ranges, upgrade
 * counters and upgrade costs. The class has no methods, so other code reads and changes these
 * values directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Weapon : MonoBehaviour
{
    public string Name;

    public string NameIngame;

    public string SubnameIngame;


    [Header("Weapon stats")]
    public float DPS;

    public float Damage;

    public float Speed;

    public int AmmoPerShot;

    public int ClipSize;

    /// <summary>
    /// NonSerialized keeps CurrentClip out of the Inspector and out of saved scene or prefab data,
    /// so it starts at 0 on each load until other code sets it.
    /// </summary>
    [NonSerialized] 
    public int CurrentClip;

    public float ReloadSpeed;

    public int Range;

    [Header("Properties")]
    public Sprite Icon;

    public Database.WeaponType WeaponType;

    public int myIndex;

    public Database.AmmoType ammoType;

    public int hitChance;

    public WeaponItem MenuModel;


    [Header("Audio")]
    public AudioSource audio;

    public bool OneShotAudio;

    public AudioSource ReloadSound;

    public AudioSource HitSound;

    public AnimationClip animation;

    [Header("Shop")] 
    public bool Unlocked;

    public bool NewContent;

    public int SoftPrice;
    public int HardPrice;
    public int LevelRequirement;

    public float Stars;

    [Header("Upgrade Values")] 
    public float DropChance;
    public float Weight;
    public float DamageStart;
    public float DamageEnd;
    public int ClipSizeStart;
    public int ClipSizeEnd;
    public float SpeedStart;
    public float SpeedEnd;
    public float ReloadTimeStart;
    public float ReloadTimeEnd;
    
    [Header("Upgrade Counters")]
    public int DamageUpgrade;
    public int ClipSizeUpgrade;
    public int SpeedUpgrade;
    public int ReloadTimeUpgrade;
    [Header("Upgrade Costs")]
    public int FullUpgradeGoldPrice;
    /// <summary>
    /// Starting as an empty list means the field is not null before any prices are assigned.
    /// </summary>
    public List<int> UpgradePrices = new List<int>();

}
