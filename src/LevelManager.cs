/*
 * Builds and runs a randomized campaign of rooms. GenerateCampaign fills Campaign with 24 levels
 * drawn from the fifteen RoomData entries in Rooms, and SetEarnings gives each level a base reward
 * shaped by rewardCurve. Init stores the singleton, hides every pooled room and restores unlock
 * and completion flags from PlayerPrefs. SetCampaign or SetTutorial picks a level, creates fresh
 * CampaignStats and enters its first room. ContinueCampaign then adds each finished room's time
 * and stealth to the stats and moves on, and after the last room CompleteCampaign pays out,
 * unlocks the next level and saves; rooms write kill data into campaignStats through instance
 * meanwhile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set by Init; rooms read LootPrefab, campaignStats and campaignDifficulty through it, so Init
    /// must run before any room is entered.
    /// </summary>
    public static LevelManager instance;

    /// <summary>
    /// Pairs a room with the position in its ObjectiveSets list that Room.EnterRoom activates;
    /// GenerateCampaign shares the same RoomData objects between many levels.
    /// </summary>
    [System.Serializable]
    public class RoomData
    {
        public Room myRoom;
        public int ObjectiveSet;
    }

    /// <summary>
    /// One campaign entry: the completion flags persist through SaveLevel and LoadLevels, the
    /// reward fields seed CampaignStats, and Rooms is played in order by roomIndex.
    /// </summary>
    [System.Serializable]
    public class CampaignLevel
    {
        public int Index;
        public string Name;
        [Header("Completion")]
        public bool Unlocked;
        public bool GunsBlazingCompleted;
        public bool StealthCompleted;
        public bool SpeedCompleted;
        [Header("Reward")]
        public int BaseReward;
        public int VideoReward;
        public int BaseXP;
        public int RecommendedPower;

        public List<RoomData> Rooms = new List<RoomData>();
    }

    /// <summary>
    /// The pool GenerateCampaign draws from; it reads entries 0 to 14 as three tiers of five, so
    /// the list needs at least fifteen entries.
    /// </summary>
    public List<RoomData> Rooms = new List<RoomData>();
    /// <summary>
    /// Indexed by Account.instance.CampaignLevel; LoadLevels reads its first entry and SetEarnings
    /// its first three, so those must exist.
    /// </summary>
    public List<CampaignLevel> Campaign = new List<CampaignLevel>();
    public CampaignLevel TutorialLevel;

    /// <summary>
    /// Per-run totals for the end screen; SetCampaign and SetTutorial create a new instance, so
    /// nothing carries over between runs.
    /// </summary>
    [System.Serializable]
    public class CampaignStats
    {
        public int RoomLength;
        public int Kills;
        /// <summary>
        /// Raised by Room.AddEnemy for every enemy placed, including enemies respawned by a room
        /// reset and enemies spawned by a wave.
        /// </summary>
        public int TargetKills;
        public string favoriteWeapon;
        /// <summary>
        /// Keyed by the name of the weapon the player held at each kill; filled by Room.EnemyKilled
        /// and read by CompleteCampaign.
        /// </summary>
        public Dictionary<string, int> KillsPerWeapon = new Dictionary<string, int>();
        public float CompletionTime;
        /// <summary>
        /// Sum of each room's CompletionTimeReward; only SetCampaign fills it, so it stays zero in
        /// the tutorial.
        /// </summary>
        public float TargetCompletionTime;
        public int RoomsStealthed;
        public int Reward;
        public int XP;
        public int VideoReward;
        public bool won = false;
        public ObjectiveSet.ConditionTypes lastCondition;

        public CampaignStats(int roomLength, int _reward, int _xp, int video)
        {
            RoomLength = roomLength;
            Reward = _reward;
            XP = _xp;
            VideoReward = video;
        }
    }

    public CampaignStats campaignStats;

    public CampaignLevel currentCampaignLevel;
    /// <summary>
    /// Position in currentCampaignLevel.Rooms of the room being played; must stay below that list's
    /// count when SetRoomAfterLoading runs.
    /// </summary>
    public int roomIndex = 0;
    public Room currentRoom;
    /// <summary>
    /// Time.time when the current room was entered; SetCumulativeStats measures the room's duration
    /// from it.
    /// </summary>
    private float roomTime;
    /// <summary>
    /// Copied from the account's campaign level and passed to the room's spawn wave in
    /// Room.ResetRoom.
    /// </summary>
    public int campaignDifficulty;

    public bool GameCompleted = false;

    public GameObject LootPrefab;

    /// <summary>
    /// Total pool that SetEarnings divides evenly over the levels before rewardCurve shapes each
    /// share.
    /// </summary>
    public int TotalRoomEarnings;
    public AnimationCurve rewardCurve;

    #region Initiation

    /// <summary>
    /// Must run before SetCampaign or SetTutorial; LoadLevels overwrites the flags of whatever
    /// levels Campaign holds at that moment.
    /// </summary>
    public void Init()
    {
        instance = this;

        ResetRooms();
        LoadLevels();
    }

    #endregion

    /// <summary>
    /// Starts the tutorial from its first room. Unlike SetCampaign it sums no target time and does
    /// not hide the pooled rooms first.
    /// </summary>
    public void SetTutorial()
    {
        roomIndex = 0;
        currentCampaignLevel = TutorialLevel;
        campaignStats = new CampaignStats(currentCampaignLevel.Rooms.Count, currentCampaignLevel.BaseReward, currentCampaignLevel.BaseXP, currentCampaignLevel.VideoReward);

        campaignDifficulty = Account.instance.CampaignLevel;

        SetRoom();

        UIManager.instance.HideEndScreen();
        Time.timeScale = 1;
    }

    /// <summary>
    /// Starts the level at the account's campaign index from its first room, with fresh stats and a
    /// target time summed over its rooms; e.g. three rooms rewarding 30, 40 and 50 give a target of
    /// 120.
    /// </summary>
    public void SetCampaign()
    {
        roomIndex = 0;
        currentCampaignLevel = Campaign[Account.instance.CampaignLevel];
        campaignStats = new CampaignStats(currentCampaignLevel.Rooms.Count, currentCampaignLevel.BaseReward, currentCampaignLevel.BaseXP, currentCampaignLevel.VideoReward);

        for (int i = 0; i < currentCampaignLevel.Rooms.Count; i++)
        {
            campaignStats.TargetCompletionTime += currentCampaignLevel.Rooms[i].myRoom.CompletionTimeReward;
        }

        campaignDifficulty = Account.instance.CampaignLevel;

        // Hides every pooled room so that only the room SetRoom activates next is visible.
        ResetRooms();
        SetRoom();

        UIManager.instance.HideEndScreen();
        Time.timeScale = 1;

        Analytics.gua.sendEventHit("Play Campaign", "Room " + Account.instance.CampaignLevel.ToString(), null, -1);
    }

    /// <summary>
    /// Deactivates every room in the Rooms pool; rooms outside that list are left as they are.
    /// </summary>
    public void ResetRooms()
    {
        foreach (RoomData data in Rooms)
        {
            data.myRoom.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Outside the tutorial it freezes time and stops all music first; both paths then enter the
    /// room at once, and SetRoomAfterLoading sets the time scale back to 1.
    /// </summary>
    public void SetRoom()
    {
        if (!GameManager.instance.GameIsTutorial)
        {
            Time.timeScale = 0;
            SoundManager.instance.StopAllMusic();
            SetRoomAfterLoading();
        }
        else
        {
            SetRoomAfterLoading();
        }
    }

    /// <summary>
    /// Activates the room at roomIndex, makes it current and enters it with its RoomData, which
    /// selects the objective set and spawns the enemies; the entry time is stored for
    /// SetCumulativeStats.
    /// </summary>
    public void SetRoomAfterLoading()
    {
        Time.timeScale = 1;

        RoomData data = currentCampaignLevel.Rooms[roomIndex];

        data.myRoom.gameObject.SetActive(true);
        currentRoom = data.myRoom;
        currentRoom.EnterRoom(data);
        roomTime = Time.time;

        SoundManager.instance.PlaySneak();
    }

    public void StartTutorial()
    {
        GameManager.instance.StartTutorial();
    }

    /// <summary>
    /// Restarts the current room in place; roomIndex and campaignStats are kept as they are.
    /// </summary>
    public void ResetRoom()
    {
        currentRoom.ResetRoom();
    }

    /// <summary>
    /// Called when a room is finished: records its time and stealth first, then either ends the run
    /// or loads the next room. The tutorial ends after its first room whatever its room count.
    /// </summary>
    public void ContinueCampaign()
    {
        SetCumulativeStats();

        if (GameManager.instance.GameIsTutorial)
        {
            CompleteCampaign();
            GameManager.instance.StopGame();
            return;
        }

        // E.g. with three rooms, finishing room 1 moves the index to 2 and plays it; finishing
        // room 2 makes it 3, which fails the check and completes the level.
        roomIndex++;
        if (roomIndex < currentCampaignLevel.Rooms.Count)
        {
            ResetRooms();
            SetRoom();
            return;
        }

        GameManager.instance.StopGame();
        CompleteCampaign();
    }

    /// <summary>
    /// Adds the seconds since the room was entered to the running total, and counts the room as
    /// stealthed only if Room.AlertEnemies never set EnemiesAlerted during it.
    /// </summary>
    void SetCumulativeStats()
    {
        float time = Time.time - roomTime;
        campaignStats.CompletionTime += time;

        if (!currentRoom.EnemiesAlerted)
            campaignStats.RoomsStealthed++;
    }

    /// <summary>
    /// Pays out and records a finished level, then freezes time and hands over to the end screen.
    /// The unlock steps use the account's campaign index even in the tutorial, and that index
    /// advances only outside the tutorial and only while a next level exists.
    /// </summary>
    public void CompleteCampaign()
    {
        Analytics.gua.sendEventHit("Complete Campaign", "Room " + Account.instance.CampaignLevel.ToString(), null, -1);

        //Find the most favorite weapon
        int mostKills = 0;
        string weaponUsed = string.Empty;
        // The first entry seen is taken, and a later one replaces it only with strictly more
        // kills, so a tie keeps the earlier entry in enumeration order; e.g. pistol 3, rifle 5,
        // shotgun 5 gives rifle.
        foreach (var kvpair in campaignStats.KillsPerWeapon)
        {
            if (mostKills == 0 || kvpair.Value > mostKills)
            {
                mostKills = kvpair.Value;
                weaponUsed = kvpair.Key;
            }
        }

        // With no kills recorded the end screen shows N/A.
        campaignStats.favoriteWeapon = campaignStats.KillsPerWeapon.Count > 0 ? weaponUsed : "N/A";

        Account.instance.AskForRatingCounter++;
        if (Account.instance.AskForRatingCounter >= 3)
        {
            //Ask the user to rate to our app by 3rd WIN
            MenuManager.instance.AskToRate = true;
            //Reset the counter
            Account.instance.AskForRatingCounter = 0;
        }

        // Marks the played level unlocked and persists its four flags.
        Campaign[Account.instance.CampaignLevel].Unlocked = true;
        SaveLevel(Campaign[Account.instance.CampaignLevel]);

        // If a next level exists it is unlocked; finishing the last level instead sets and saves
        // GameCompleted and tells the menu to show the end screen.
        if (Account.instance.CampaignLevel + 1 < Campaign.Count)
        {
            Campaign[Account.instance.CampaignLevel + 1].Unlocked = true;
            SaveLevel(Campaign[Account.instance.CampaignLevel + 1]);
        }
        else
        {
            GameCompleted = true;
            PlayerPrefs.SetInt("GameCompleted", Convert.ToInt32(GameCompleted));
            MenuManager.instance.ShowEndScreen = true;
        }

        if (!GameManager.instance.GameIsTutorial)
        {
            // At the last level the index stays put, so the account remains on that level.
            if (Account.instance.CampaignLevel + 1 < Campaign.Count)
                Account.instance.CampaignLevel++;
            // Reward and XP come from the values the stats received at creation, and are granted
            // only outside the tutorial.
            Account.instance.SoftCurrency += campaignStats.Reward;
            Account.instance.Experience += campaignStats.XP;

            Database.instance.SaveAmmo();
            GameManager.instance.player.SaveArmor();
        }

        Account.instance.Save();

        campaignStats.won = true;
        // Time stays frozen until something restores the time scale, such as SetCampaign,
        // SetTutorial or SetRoomAfterLoading.
        Time.timeScale = 0;
        GameManager.instance.LoadingBeforeEndScreen();
    }

    /// <summary>
    /// Writes the four flags as 0 or 1 under keys built from the level's position in Campaign, the
    /// same keys LoadLevels reads.
    /// </summary>
    void SaveLevel(CampaignLevel levelToSave)
    {
        int i = Campaign.IndexOf(levelToSave);

        PlayerPrefs.SetInt("Campaign" + i + "Unlocked", Convert.ToInt32(levelToSave.Unlocked));
        PlayerPrefs.SetInt("Campaign" + i + "GunsBlazing", Convert.ToInt32(levelToSave.GunsBlazingCompleted));
        PlayerPrefs.SetInt("Campaign" + i + "Stealth", Convert.ToInt32(levelToSave.StealthCompleted));
        PlayerPrefs.SetInt("Campaign" + i + "Speed", Convert.ToInt32(levelToSave.SpeedCompleted));
    }

    /// <summary>
    /// Reads every level's flags with 0, meaning false, as the default, restores GameCompleted, and
    /// always unlocks the first level so a new save can start.
    /// </summary>
    void LoadLevels()
    {
        for (int i = 0; i < Campaign.Count; i++)
        {
            Campaign[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Unlocked", 0));
            Campaign[i].GunsBlazingCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "GunsBlazing", 0));
            Campaign[i].StealthCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Stealth", 0));
            Campaign[i].SpeedCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Speed", 0));
        }

        GameCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("GameCompleted", 0));

        Campaign[0].Unlocked = true;
    }

    /// <summary>
    /// Each level gets the per-level share scaled by rewardCurve, evaluated at the level's position
    /// from 0 for the first level to 1 for the last, and rounded up. E.g. 24000 over 24 levels
    /// gives a share of 1000, so a level where the curve reads 0.25 gets 250.
    /// </summary>
    void SetEarnings()
    {
        int Min = 0;
        // Integer division, so any remainder of TotalRoomEarnings is dropped.
        int diff = TotalRoomEarnings / Campaign.Count;
        int Max = diff - Min;

        for (int i = 0; i < Campaign.Count; i++)
        {
            float result = rewardCurve.Evaluate(1f / (Campaign.Count - 1) * i); //Smooth it out
            Campaign[i].BaseReward = Mathf.CeilToInt(Min + (Max * result));
        }

        //Adjust for tutoriald
        Campaign[0].BaseReward = 500;
        Campaign[1].BaseReward = 500;
        Campaign[2].BaseReward = 500;
    }

    /// <summary>
    /// Rebuilds Campaign as 24 levels: three one-room, three two-room, six three-room and twelve
    /// four-room levels. The three tiers are Rooms 0-4, 5-9 and 10-14, and each is copied five
    /// times into a pool of 25 draws. The stages take 1, 2, 6 and 16 rooms from each tier, exactly
    /// 25, so every pool is used up.
    /// </summary>
    public void GenerateCampaign()
    {
        Campaign.Clear();

        List<CampaignLevel> roomList1 = new List<CampaignLevel>();
        List<CampaignLevel> roomList2 = new List<CampaignLevel>();
        List<CampaignLevel> roomList3 = new List<CampaignLevel>();

        // Each tier list holds five CampaignLevel buckets, each with its own copy of the same five
        // RoomData, so removing a draw from one bucket leaves the others intact.
        for (int i = 0; i < 5; i++)
        {
            List<RoomData> RoomList1 = new List<RoomData>();
            RoomList1.Add(Rooms[0]);
            RoomList1.Add(Rooms[1]);
            RoomList1.Add(Rooms[2]);
            RoomList1.Add(Rooms[3]);
            RoomList1.Add(Rooms[4]);

            List<RoomData> RoomList2 = new List<RoomData>();
            RoomList2.Add(Rooms[5]);
            RoomList2.Add(Rooms[6]);
            RoomList2.Add(Rooms[7]);
            RoomList2.Add(Rooms[8]);
            RoomList2.Add(Rooms[9]);

            List<RoomData> RoomList3 = new List<RoomData>();
            RoomList3.Add(Rooms[10]);
            RoomList3.Add(Rooms[11]);
            RoomList3.Add(Rooms[12]);
            RoomList3.Add(Rooms[13]);
            RoomList3.Add(Rooms[14]);

            roomList1.Add(new CampaignLevel());
            roomList2.Add(new CampaignLevel());
            roomList3.Add(new CampaignLevel());

            roomList1[i].Rooms = new List<RoomData>(RoomList1);
            roomList2[i].Rooms = new List<RoomData>(RoomList2);
            roomList3[i].Rooms = new List<RoomData>(RoomList3);

        }

        //Set all into one campaign

        int index1 = 0;
        int index2 = 0;
        int index3 = 0;

        List<int> startingIndex = new List<int>();
        List<int> endingIndex = new List<int>();

        // Levels 1-3 get one room each, one from each tier in random order, because each tier
        // number is removed from the bag after use.
        int[] StartingIndex = { 1, 2, 3 };
        startingIndex.Clear();
        startingIndex.AddRange(StartingIndex);

        for (int i = 0; i < 3; i++)
        {
            CampaignLevel level = new CampaignLevel();

            RoomData DataToUse = null;

            int index = startingIndex[UnityEngine.Random.Range(0, startingIndex.Count)];

            if (index == 1)
            {
                DataToUse = GetRandomRoom(roomList1, index1, out roomList1, out index1);
            }
            else if (index == 2)
            {
                DataToUse = GetRandomRoom(roomList2, index2, out roomList2, out index2);
            }
            else
            {
                DataToUse = GetRandomRoom(roomList3, index3, out roomList3, out index3);
            }

            //Remove so not to replicate;
            startingIndex.Remove(index);

            level.Rooms.Add(DataToUse);
            Campaign.Add(level);
        }


        // Levels 4-6 get two rooms each; the bag holds each tier twice and one number is removed
        // per draw, so the six draws take exactly two rooms per tier.
        int[] EndingIndex = { 1, 1, 2, 2, 3, 3 };
        startingIndex.Clear();
        startingIndex.AddRange(EndingIndex);

        int prevIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            CampaignLevel level = new CampaignLevel();

            for (int j = 0; j < 2; j++)
            {
                RoomData DataToUse = null;

                int index = startingIndex[UnityEngine.Random.Range(0, startingIndex.Count)];

                while (index == prevIndex)
                {
                    index = startingIndex[UnityEngine.Random.Range(0, startingIndex.Count)];
                }

                if (index == 1)
                {
                    DataToUse = GetRandomRoom(roomList1, index1, out roomList1, out index1);
                }
                else if (index == 2)
                {
                    DataToUse = GetRandomRoom(roomList2, index2, out roomList2, out index2);
                }
                else
                {
                    DataToUse = GetRandomRoom(roomList3, index3, out roomList3, out index3);
                }
                //Remove so not to replicate;
                startingIndex.Remove(index);

                level.Rooms.Add(DataToUse);
            }
            Campaign.Add(level);
        }


        //Set the middle level
        int[] MiddleIndex = { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3 };
        // Levels 7-12: the first room comes from a bag holding each tier twice, the other two from
        // a bag holding each tier four times, and indexUsed keeps tiers distinct within a level,
        // so each of these levels has one room from each tier.
        int[] MiddleIndex2 = { 1, 1, 2, 2, 3, 3 };

        startingIndex.Clear();
        startingIndex.AddRange(MiddleIndex);

        endingIndex.Clear();
        endingIndex.AddRange(MiddleIndex2);

        for (int i = 0; i < 6; i++) // 6 middle level
        {
            CampaignLevel level = new CampaignLevel();

            List<int> indexUsed = new List<int>();

            for (int j = 0; j < 3; j++) // set 3 levels for this branch
            {
                RoomData DataToUse = null;
                int index;

                if (j == 0) //Select one of the ending index on first index
                {
                    index = endingIndex[UnityEngine.Random.Range(0, endingIndex.Count)];
                    while (indexUsed.Contains(index)) // if already used don't allow repeats.
                    {
                        index = endingIndex[UnityEngine.Random.Range(0, endingIndex.Count)];
                    }

                    indexUsed.Add(index);
                    endingIndex.Remove(index);

                }
                else //Select from the middle indexes.
                {
                    index = startingIndex[UnityEngine.Random.Range(0, startingIndex.Count)];

                    while (indexUsed.Contains(index)) // if already used don't allow repeats.
                    {
                        index = startingIndex[UnityEngine.Random.Range(0, startingIndex.Count)];
                    }

                    indexUsed.Add(index);
                    startingIndex.Remove(index);
                }

                if (index == 1)
                {
                    DataToUse = GetRandomRoom(roomList1, index1, out roomList1, out index1);
                }
                else if (index == 2)
                {
                    DataToUse = GetRandomRoom(roomList2, index2, out roomList2, out index2);
                }
                else
                {
                    DataToUse = GetRandomRoom(roomList3, index3, out roomList3, out index3);
                }

                level.Rooms.Add(DataToUse); //Add room data set to level
            }
            Campaign.Add(level); //Add level to campaign
        }


        //Since all the ending indexes are up, run this loop 3 times. each with different order
        for (int i = 0; i < 3; i++)
        {
            // Levels 13-24 use fixed tier patterns; in round i every pattern starts with tier i+1
            // and uses it twice. The four patterns take eight rooms from that tier and four from
            // each other tier, so the three rounds take 16 per tier.
            int[] Index1;
            int[] Index2;
            int[] Index3;
            int[] Index4;

            if (i == 0)
            {
                Index1 = new int[] { 1, 2, 1, 3 };
                Index2 = new int[] { 1, 3, 1, 2 };
                Index3 = new int[] { 1, 2, 3, 1 };
                Index4 = new int[] { 1, 3, 2, 1 };
            }
            else if (i == 1)
            {
                Index1 = new int[] { 2, 1, 2, 3 };
                Index2 = new int[] { 2, 3, 2, 1 };
                Index3 = new int[] { 2, 1, 3, 2 };
                Index4 = new int[] { 2, 3, 1, 2 };
            }
            else
            {
                Index1 = new int[] { 3, 2, 3, 1 };
                Index2 = new int[] { 3, 1, 3, 2 };
                Index3 = new int[] { 3, 2, 1, 3 };
                Index4 = new int[] { 3, 1, 2, 3 };
            }

            for (int z = 0; z < 4; z++)
            {
                CampaignLevel level = new CampaignLevel();

                //z0 has index1 used, the order pattern,
                //z1 has index2 used, the order pattern,
                //z2 has index3 used, the order pattern,
                //z3 has index4 used, the order pattern,

                int[] SetIndex;

                if (z == 0)
                {
                    SetIndex = Index1;
                }
                else if (z == 1)
                {
                    SetIndex = Index2;
                }
                else if (z == 2)
                {
                    SetIndex = Index3;
                }
                else
                {
                    SetIndex = Index4;
                }

                for (int j = 0; j < 4; j++)
                {
                    RoomData DataToUse = null;
                    int index = SetIndex[j];

                    if (index == 1)
                    {
                        DataToUse = GetRandomRoom(roomList1, index1, out roomList1, out index1);
                    }
                    else if (index == 2)
                    {
                        DataToUse = GetRandomRoom(roomList2, index2, out roomList2, out index2);
                    }
                    else
                    {
                        DataToUse = GetRandomRoom(roomList3, index3, out roomList3, out index3);
                    }

                    level.Rooms.Add(DataToUse);

                }

                Campaign.Add(level);
            }
        }

        SetEarnings();
    }

    /// <summary>
    /// Draws a random room from one bucket of a tier and removes it; when that bucket empties, the
    /// returned index moves on to the next bucket. The out parameters hand the same list and the
    /// new index back to the caller's variables; e.g. drawing the last room of bucket 0 returns
    /// index 1.
    /// </summary>
    RoomData GetRandomRoom(List<CampaignLevel> roomList, int index, out List<CampaignLevel> returnList, out int returnIndex)
    {
        int RandomIndex = UnityEngine.Random.Range(0, roomList[index].Rooms.Count);
        RoomData DataToUse = roomList[index].Rooms[RandomIndex];

        roomList[index].Rooms.Remove(DataToUse);

        if (roomList[index].Rooms.Count == 0)
        {
            index++;
        }

        returnList = roomList;
        returnIndex = index;

        return DataToUse;
    }
}
