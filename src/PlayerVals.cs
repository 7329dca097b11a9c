/*
 * Holds the player's saved state in an array of typed stores, one per ValueType member at that
 * member's number, behind small getters and setters. Awake publishes the component as the static
 * instance, and loadPrefs must run before the other calls, because it builds and loads the stores
 * and caches their collections in fields. Those fields are the stores' own objects, so in-place
 * edits are what the next save of that slot writes. Scalar setters write at once, while treasures,
 * treasure times and checkpoints wait for their own save methods.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes; // used to load ObscureTypes from the Anti Cheat plugin bought from the Asset Store
using System;

/// <summary>
/// createValues builds and indexes the stores by each member's numeric value, so members must stay
/// numbered from zero without gaps; each member's name is also its ObscuredPrefs key, so renaming
/// one reads a different saved entry.
/// </summary>
public enum ValueType
{
    SOUND_OFF,
    MUSIC_OFF,
    PROGRESS,
    CHECKPOINT,
    BATTERY_UPGRADES,
    AXE_ID,
    SELECTED_CHARACTER,
    SELECTED_SPECIALS,
    TREASURES,
    UNLOCKED_PLAYERS,
    BEST_SCORE,
    MONEY,
    CHARACTERS_BATTERIES,
    QUIT_TIME,
    CHESTS,
    ADS_REMOVED,
    HELPERS,
    LANGUAGE,
    GAME_FINISHED,
    RUN_TIME,
    EVENTS_DIARIES,
    ALL_CHARACTERS,
    ALL_TREASURES,
    TREASURE_TIMES,
    SHOWN_UPGRADE_INFO,
    CURRENT_ZONE_PROGRESS,
    CURRENT_ZONE
}

public class PlayerVals : MonoBehaviour
{
    /// <summary>
    /// Filled by loadPrefs with one store per ValueType member; a slot is reached as
    /// values[(int)t].
    /// </summary>
    public StoredValue[] values;

    /// <summary>
    /// These collection fields stay null until loadPrefs runs; each one is the same object its
    /// store holds and saves, not a copy.
    /// </summary>
    protected Dictionary<int, LevelData> levelData;
    protected Dictionary<int, int> upgradesData;
    protected Dictionary<int, int> treasuresData;
    protected Dictionary<int, int> charactersBatteries;
    protected Dictionary<int, float> treasureTimes;
    protected List<int> unlockedCharacters;
    protected List<int> chestsData;
    /// <summary>
    /// Start world and checkpoint live only in memory; setStartingLevel and setNextLevel assign
    /// them but nothing writes them to a store.
    /// </summary>
    protected ObscuredInt startWorldIndex = 0;
    protected ObscuredInt startingCheckpoint = 0;
    /// <summary>
    /// Cumulative PROGRESS totals at which levels 1 to 6 end; past the last entry getLevel gives
    /// each further level a span of 1000.
    /// </summary>
    protected int[] levelProgress = new int[] { 100,300,500,1000,1500,2000};
    public static PlayerVals instance;

    /// <summary>
    /// Loaded from the inverted MUSIC_OFF and SOUND_OFF slots and kept in step by setMusic and
    /// setSound.
    /// </summary>
    protected ObscuredBool playingMusic = true, playingSound = true;

    protected bool upgradedBattery;

    /// <summary>
    /// allCharsUnlocked and allTreasures are OR'd with their stored slots in loadPrefs, so a value
    /// already true stays true whatever was saved.
    /// </summary>
    public ObscuredBool allCharsUnlocked = false;
    public ObscuredBool debug = false;
    public ObscuredBool adsRemoved = false;
    public ObscuredBool allTreasures = false;

    public CloudDataHandler cloudHandler;

    protected float incomeTime = 120;
    protected bool shownUpgradeInf;

    public void loadPrefs()
    {
        values = createValues();

        for (int i = 0; i < values.Length; i++)
        {
            values[i].load();
        }

		// Each cast matches the store type createValues gives that slot; changing one without the
		// other throws InvalidCastException here.
		levelData = (Dictionary<int, LevelData>)values [(int)ValueType.CHECKPOINT].getValue ();

        upgradesData = (Dictionary<int, int>)values[(int)ValueType.AXE_ID].getValue();

        treasuresData = (Dictionary<int, int>)values[(int)ValueType.TREASURES].getValue();

        unlockedCharacters = (List<int>)values[(int)ValueType.UNLOCKED_PLAYERS].getValue();

        charactersBatteries = (Dictionary<int, int>)values[(int)ValueType.CHARACTERS_BATTERIES].getValue();

        treasureTimes = (Dictionary<int, float>)values[(int)ValueType.TREASURE_TIMES].getValue();

        chestsData = (List<int>)values[(int)ValueType.CHESTS].getValue();

        // Scalar stores return a boxed ObscuredInt, so it is unboxed as ObscuredInt before
        // comparing; unboxing straight to int would throw.
        adsRemoved = ((ObscuredInt)getValue(ValueType.ADS_REMOVED)) == 1 ? true : false;

        // These slots hold off-flags: 1 means off, so any other value means playing.
        playingMusic = ((ObscuredInt)getValue(ValueType.MUSIC_OFF)) == 1 ? false : true;
        playingSound = ((ObscuredInt)getValue(ValueType.SOUND_OFF)) == 1 ? false : true;

        // The added id 0 is held in memory only until unlockPlayer next saves the list.
        if (unlockedCharacters.Count == 0)
        {
            //make the first character playable if none unlocked up to now
            unlockedCharacters.Add(0);
        }

        // Since || binds tighter than ?:, this reads (field || stored == 1) ? true : false.
        allCharsUnlocked = allCharsUnlocked || ((ObscuredInt)getValue(ValueType.ALL_CHARACTERS)) == 1 ? true : false;

        allTreasures = allTreasures || ((ObscuredInt)getValue(ValueType.ALL_TREASURES)) == 1 ? true : false;

        shownUpgradeInf = ((ObscuredInt)getValue(ValueType.SHOWN_UPGRADE_INFO)) == 1;
    }

    /// <summary>
    /// One store per ValueType, in enum order, keyed by the member name.
    /// </summary>
    protected StoredValue[] createValues()
    {
        StoredValue[] vals = new StoredValue[Enum.GetValues(typeof(ValueType)).Length];

        for (int i = 0; i < vals.Length; i++)
        {
            switch ((ValueType)i)
            {
                case ValueType.CHECKPOINT: vals[i] = new StoredLevelData(); break;
                case ValueType.AXE_ID:
                case ValueType.TREASURES:
                case ValueType.CHARACTERS_BATTERIES: vals[i] = new StoredIntDictionary(); break;
                case ValueType.SELECTED_SPECIALS:
                case ValueType.UNLOCKED_PLAYERS:
                case ValueType.CHESTS: vals[i] = new StoredIntList(); break;
                case ValueType.QUIT_TIME: vals[i] = new StoredLong(); break;
                case ValueType.TREASURE_TIMES: vals[i] = new StoredFloatDictionary(); break;
                default: vals[i] = new StoredInt(); break;
            }

            // The key is the member name, e.g. ValueType.MONEY is saved under "MONEY".
            vals[i].storeKey = ((ValueType)i).ToString();
        }

        return vals;
    }

    public bool shownUpgradeInfo()
    {
        return shownUpgradeInf;
    }

    public void setShownUpgradeInfo()
    {
        shownUpgradeInf = true;
        setValue(ValueType.SHOWN_UPGRADE_INFO, 1);
    }

    public void storeCurrentLanguage(SystemLanguage lang)
    {
        setValue(ValueType.LANGUAGE, (int)lang, true);
    }

    public float getTreasureRemainingTime(int treasureId)
    {
        if (treasureTimes.ContainsKey(treasureId))
        {
            return treasureTimes[treasureId];
        }

        return 0;
    }

    public void setTreasureRemainingTime(int id, float t)
    {
        // Changes stay in memory until saveTreasureTimes writes the whole dictionary.
        if (treasureTimes.ContainsKey(id))
        {
            treasureTimes[id] = t;
        }
        else
        {
            treasureTimes.Add(id, t);
        }
    }

    public void saveTreasureTimes()
    {
        saveValue(ValueType.TREASURE_TIMES);
    }

    public SystemLanguage getStoredLanguage()
    {
        int lang = (ObscuredInt)getValue(ValueType.LANGUAGE);
        return (SystemLanguage)lang;
    }

    public void setAllCharactersUnlocked()
    {
        setValue(ValueType.ALL_CHARACTERS, 1, true);
        allCharsUnlocked = true;
    }

    public void setAllTreasures()
    {
        setValue(ValueType.ALL_TREASURES, 1, true);
        allTreasures = true;
    }

    public bool areAllCharactersUnlocked()
    {
        // Besides the flag, this is true once the number of unlocked ids equals the count of
        // GameEngine.instance.playerPrefabs.
        return allCharsUnlocked || (getUnlockedCharactersNumber()==GameEngine.instance.playerPrefabs.Count);
    }

    public void setAdsRemoved()
    {
        adsRemoved = true;
        setValue(ValueType.ADS_REMOVED, 1);
    }

    public void setGameFinished()
    {
        setValue(ValueType.GAME_FINISHED, 1);
    }

    public bool wasGameFinished()
    {
        return ((ObscuredInt)getValue(ValueType.GAME_FINISHED)) == 1;
    }

    public void addNewChests(List<int> list)
    {
        // New chests go to the end and removeFirstChest takes from the front, so chests open in
        // the order they were added; the list is saved right away.
        chestsData.AddRange(list);

        saveValue(ValueType.CHESTS);
    }

    public void removeFirstChest()
    {
        // With no chests, List.RemoveAt(0) throws ArgumentOutOfRangeException, so the list from
        // getChestsToOpen must be non-empty first.
        chestsData.RemoveAt(0);

        saveValue(ValueType.CHESTS);
    }

    public List<int> getChestsToOpen()
    {
        return chestsData;
    }

    public int getBatteryUpgradeForCharacter(int playerId, int defaultVal)
    {
        if (charactersBatteries.ContainsKey(playerId))
        {
            return charactersBatteries[playerId];
        }

        // A missing id gets defaultVal recorded in memory only; the dictionary is saved by the
        // next upgradeBattery.
        charactersBatteries.Add(playerId, defaultVal);
        return defaultVal;
    }

    public int getRunTime()
    {
        // Returns the count before incrementing: the first call gives 0 and stores 1, and the next
        // gives 1.
        int res = (ObscuredInt)getValue(ValueType.RUN_TIME);
        setValue(ValueType.RUN_TIME, res + 1);
        return res;
    }

    public void upgradeBattery(int playerId, int defaultVal)
    {
        //get currently stored charge
        int currentCharge = getBatteryUpgradeForCharacter(playerId, defaultVal);

        // E.g. with no entry and defaultVal 3, the lookup records 3, this makes it 4, and the
        // dictionary is saved with 4.
        currentCharge++;

        charactersBatteries[playerId] = currentCharge;

        saveValue(ValueType.CHARACTERS_BATTERIES);

        upgradedBattery = true;
    }

    public bool hasUpgradedBattery()
    {
        return upgradedBattery;
    }

    public Dictionary<int, float> getTreasuresRemainingTimes()
    {
        return treasureTimes;
    }

    public void storeQuitTime()
    {
        DateTime currentTime = System.DateTime.Now;
        // Saved as a file-time tick count in a StoredLong, which keeps it as a decimal string.
        long time = currentTime.ToFileTimeUtc();

        setValue(ValueType.QUIT_TIME, time, true);
    }

    public double getTimeDiffFromLastQuit()
    {
        DateTime currentTime = System.DateTime.UtcNow;

        // When the stored text is absent or unparsable, StoredLong holds 0, the file-time epoch,
        // so the returned difference in seconds is very large.
        long quitFileTime = (ObscuredLong)getValue(ValueType.QUIT_TIME);

        DateTime previousTime = DateTime.FromFileTimeUtc(quitFileTime);

        return currentTime.Subtract(previousTime).TotalSeconds;
    }

    public bool isCharacterUnlocked(int plId)
    {
        return unlockedCharacters.Contains(plId) || allCharsUnlocked;
    }

    public int getSelectedCharacterId()
    {
        return (ObscuredInt)getValue(ValueType.SELECTED_CHARACTER);
    }

    public void unlockPlayer(int id)
    {
        // The whole list is saved as soon as the id is added.
        unlockedCharacters.Add(id);

        values[(int)ValueType.UNLOCKED_PLAYERS].save();
    }

    public void setSelectedCharacter(int id)
    {
        setValue(ValueType.SELECTED_CHARACTER, id, true);
    }

    void Awake()
    {
        // Only publishes the static instance; loadPrefs is a separate call that must follow before
        // the data getters work.
        instance = this;      
    }

    public bool hasFoundTreasure(int treasure)
    {
        return treasuresData.ContainsKey(treasure) || allTreasures;
    }

    public bool hasAnyTreasureBuilding()
    {
        return treasuresData.Count > 0 || allTreasures;
    }

    public Dictionary<int, int> getUpgradesData()
    {
        return upgradesData;
    }

    public int getSelectedAxeId()
    {
        return (ObscuredInt)values[6].getValue();
    }

    public int getOwnedTreasures(int id)
    {
        if (treasuresData.ContainsKey(id))
        {
            return treasuresData[id];
        }

        //if all treasures are unlocked, return 1
        return allTreasures ? 1 : 0;
    }

    public bool increaseTreasuresNumber(int id)
    {
        // Returns true only for a new id, which gets count 1; a known id is incremented and
        // returns false. E.g. id 5 stores 1 and returns true, then stores 2 and returns false.
        // Nothing is saved until saveTreasures.
        int nr = 1;

        if (treasuresData.ContainsKey(id))
        {
            nr = treasuresData[id];
            nr++;
            treasuresData[id] = nr;

            return false;
        }

        treasuresData.Add(id, nr);

        return true;
    }

    public Dictionary<int, int> getTreasuresData()
    {
        return treasuresData;
    }

    public void saveTreasures()
    {
        saveValue(ValueType.TREASURES);
    }

    public List<int> getSelectedSpecials()
    {
        return (List<int>)values[(int)ValueType.SELECTED_SPECIALS].getValue();
    }

    public int getBatteryUpgrades()
    {
        return (ObscuredInt)values[(int)ValueType.BATTERY_UPGRADES].getValue();
    }

    public int getUnlockedCharactersNumber()
    {
        return unlockedCharacters.Count;
    }

    public List<int> getUnlockedCharactersIds()
    {
        return unlockedCharacters;
    }
        
    public void increaseBatteryUpgrades()
    {
        increaseValue(ValueType.BATTERY_UPGRADES, 1);        
    }

    public float getCurrentProgress(out int currentLevel)
    {
        int prog = (ObscuredInt)values[(int)ValueType.PROGRESS].getValue();

        Debug.Log("Progress: "+prog+" "+Time.time);

        float progFactor;

        // getLevel returns the 1-based level and sets progFactor to the fraction of that level
        // done.
        currentLevel = getLevel(prog, out progFactor);

        return progFactor;
    }

    public void saveUnlockedCheckpoints()
    {
        // Persists the checkpoints recorded by handleCheckpointConsumed, which edits the same
        // dictionary this store saves.
        values[(int)ValueType.CHECKPOINT].save();
    }

    public void setStartingLevel(int lev, int checkpoint)
    {
        startWorldIndex = lev;
        startingCheckpoint = checkpoint;
    }

    public void setNextLevel()
    {
        startWorldIndex++;
        startingCheckpoint = 0;
    }

    public bool isOnInitialLevel()
    {
        return startWorldIndex==0 && startingCheckpoint==0;
    }

    public bool isCheckpointUnlocked(int destLevelId, int destCheckpointIndex)
    {
        if (levelData.ContainsKey(destLevelId))
        {
            LevelData l = levelData[destLevelId];

            return l.hasUnlockedCheckpoint(destCheckpointIndex);
        }       

        // A level with no record counts as unlocked only once GAME_FINISHED is 1.
        return wasGameFinished();
    }

    public int getBestLevel()
    {
        // Takes the highest level id from 4 down to 0 that has data and returns id*3 plus its
        // consumed checkpoint count, e.g. level 2 with two consumed gives 8; with no data it
        // returns 1.
        for(int i=4; i>=0; i--)
        {
            if(levelData.ContainsKey(i))
            {
                LevelData l = levelData[i];

                return i*3+l.consumedCheckpoints.Count;
            }
        }

        return 1;
    }

    public int getTreasuresNumber()
    {
        return treasuresData.Count;
    }

    public bool isFirstMapShow()
    {
        // Kept under its own key outside the values array; the first call reads the default 1,
        // clears it to 0 and returns true, and later calls return false.
        int res = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("firstMap", 1);

        if (res > 0)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("firstMap",0);
        }

        return res==1;
    }

    public void handleCheckpointConsumed(int level, int checkpointNumber)
    {        
        LevelData lev = null;

        if (levelData.ContainsKey(level))
        {
            lev = levelData[level];            
        }
        else
        {
            //create level first time
            lev = new LevelData(level);

            levelData.Add(level, lev);
        }

        // Recorded in memory only; saveUnlockedCheckpoints writes it.
        lev.addUnlockedCheckpoint(checkpointNumber);
    }

    /// <summary>
    /// Maps a dig total to a level through the levelProgress thresholds, then through fixed
    /// 1000-dig spans past the last threshold.
    /// </summary>
    protected int getLevel(int prog, out float progFactor)
    {
        int prevProgVal = 0;

        int lev = 0;

        int digsInLevel = 0;

        int totalWorldProgress = 1000;

        bool foundLevel = false;

        progFactor = 0;

        for (int i = 0; i < levelProgress.Length; i++)
        {
            // The first threshold above prog fixes the level, e.g. for prog 350, i is 2, giving
            // level 3 with 50 digs of a 200-dig span, so progFactor is 0.25.
            if (levelProgress[i] > prog)
            {
                lev = i+1;

                int prevVal = i>0 ? levelProgress[i-1] : 0;

                digsInLevel = prog - prevVal;

                totalWorldProgress = levelProgress[i] - prevVal;

                progFactor = ((float)digsInLevel) / ((float)totalWorldProgress);


                break;
            }
        }

        // This block always runs, but for prog below the last threshold of 2000 the while test
        // fails at once and the result above stands.
        if(!foundLevel)
        {
            //final levels start with 1000 and need to be recalculated

            int baseLevel = levelProgress.Length - 1;

            prevProgVal = levelProgress[baseLevel];

            while (prevProgVal <= prog)
            {
                // Walks 1000-dig spans from 2000, e.g. for prog 3500 the span 2000 to 3000 is
                // passed and 3000 to 4000 holds it, giving level 8 and progFactor 0.5.
                if ((prevProgVal + totalWorldProgress) > prog)
                {
                    lev = (baseLevel + 2);

                    digsInLevel = prog - prevProgVal;

                    progFactor = ((float)digsInLevel) / ((float)totalWorldProgress);

                    foundLevel = true; break;
                }
                else
                {
                    prevProgVal += totalWorldProgress;
                }

                baseLevel++;
            }

        }

        return lev;
    }

    public int getStartWorldIndex()
    {
        return startWorldIndex;
    }

    public int getStartingCheckpoint()
    {
        return startingCheckpoint;
    }

    public void setBestScore(int scr)
    {
        setValue(ValueType.BEST_SCORE, scr);
    }

    public int getTotalCoins()
    {
        return (ObscuredInt)getValue(ValueType.MONEY);
    }

    public void increaseTotalCoins(int coins)
    {
        int total = getTotalCoins();

        total += coins;

        setValue(ValueType.MONEY, total, true);
    }

    public void decreaseCoins(int val)
    {
        int total = getTotalCoins();

        total -= val;

        setValue(ValueType.MONEY, total);
    }

    public void increaseTotalDigs(int digs)
    {
        increaseValue(ValueType.PROGRESS, digs);
    }

    public int getTotalDigs()
    {
        return (ObscuredInt)getValue(ValueType.PROGRESS);
    }

    public int getBestScore()
    {
        return (ObscuredInt)getValue(ValueType.BEST_SCORE);
    }

    public void setValue(ValueType t, object val, bool save=false)
    {
        // Each store's setValue writes through its save, so the new value is persisted at once.
        values[(int)t].setValue(val);
    }

    public void saveValue(ValueType t)
    {
        values[(int)t].save();
    }

    public void increaseValue(ValueType t, object val)
    {
		// Works only on StoredInt slots, since the value is unboxed as ObscuredInt; val must box
		// an int.
		int currVal = (ObscuredInt)values [(int)t].getValue ();

		currVal+=(int)val;

		values[(int)t].setValue(currVal);
    }

    protected object getValue(ValueType t)
    {
        return values[(int)t].getValue();
    }

    protected string getKey(ValueType t)
    {
        return values[(int)t].storeKey;
    }

    public bool getSound()
    {
        return playingSound;
    }

    public bool getMusic()
    {
        return playingMusic;
    }

    public void setMusic(bool b)
    {
        playingMusic = b;

        setValue(ValueType.MUSIC_OFF, playingMusic?0:1, true);
    }

    public void setSound(bool s)
    {
        playingSound = s;

        setValue(ValueType.SOUND_OFF, playingSound?0:1, true);
    }

    public void loadCloudData()
    {
        Debug.Log("iCloud initialization");
    }
}
