/*
 * Runs one treasure building's income cycle. showLevel unlocks the building, shows the model for
 * its level and, unless production is running, spawns a coin bag holding the level's income.
 * Collecting through decreaseCoins down to exactly 0 starts work, which plays the model animation
 * and spawns tourists. Update then accumulates frame time up to fullWorkTime; at that point work
 * stops, a new bag appears, the tourists leave and the engine is told. Separately, shouldSpawnCoin
 * and coinSpawned pace coin spawns every nextCoinDelta seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameToolkit.Localization;

public class TreasureBuilding : MonoBehaviour {

    public string treasureName = "DINO MONUMENT";
    public LocalizedText treasureLocalizedName;

    /// <summary>
    /// Income per level, indexed by currentLevel; levels past the end use the last value.
    /// </summary>
    public int[] incomeRise = {
        5,10,12
    };

    public int treasureId;

    public GameObject[] levelObjects;

    public Transform dailyIncomePosition;

    protected DailyIncome dailyIncome;
    
    /// <summary>
    /// -1 means locked; the level number shown is this value plus one.
    /// </summary>
    protected int currentLevel = -1;
    protected int upgradeCounter;

    protected bool working;
    
    /// <summary>
    /// Replaced in Awake by 60 times incomeTime, so the default of 1.5 gives a 90 s cycle.
    /// </summary>
    protected float fullWorkTime = 60f;
    protected float currentWorkTime;

    public int depthOfOccurence = 50;

    protected bool unlocked;
    public float incomeTime = 1.5f;

    protected int coinsToGet;

    protected UIPanel panel;

    public GameObject miniaturePrefab;

    protected List<Tourist> touristsList;

    /// <summary>
    /// Tourists per cycle are touristsBase plus Random.value times touristsDiff, truncated, which
    /// gives 3 to 5, or 6 only when Random.value is exactly 1.
    /// </summary>
    protected int touristsBase = 3;
    protected float touristsDiff = 3;
    protected int touristsNum;

    /// <summary>
    /// Starting sideways offset for spawn points, which grows by 0.5 to 1.5 units per tourist.
    /// </summary>
    protected Vector3 touristsVec = new Vector3(5f, 0, 0f);

    public Vector3 bagDelta = new Vector3(0.6f, 0f, -0.01f);

    protected Vector3 touristDelta = new Vector3(0, 0.5f, -0.1f);
    
    public Transform touristFirstLoc;
    
    protected CoinsBag currentBag;

    protected float nextCoinDelta;
    protected float nextTime;

    void Awake() {
        panel = GetComponent<UIPanel>();
        fullWorkTime = 60f * incomeTime;
    }

	public void showLevel(int l, int upgradeCount) {
        unlocked = true;
        currentLevel = l;
        coinsToGet = getIncomeRise();
        // Coins are spread over five income intervals; an income of 10 with an incomeTime of 1.5
        // gives 0.75 s between coins.
        nextCoinDelta = incomeTime * 5 / coinsToGet;
        nextTime = nextCoinDelta + Time.time;
        // A bag appears only when no cycle is running, so showing a working building again gives
        // no extra coins.
        if (!isWorking()) {
            spawnBag(coinsToGet);
        }
        upgradeCounter = upgradeCount;
        loadModel();
        for (int i = 0; i < levelObjects.Length; i++) {
            levelObjects[i].SetActive(i == l);
        }
        // A cycle still in progress but without tourists, such as one restored through
        // setRemainingTime, gets its tourists and animation back without resetting the elapsed
        // time.
        if (isWorking() && currentWorkTime < fullWorkTime) {
            if (touristsList == null || touristsList.Count == 0) {
                setWorking(false);
            }
        }
    }

    protected void loadModel() {
        // The model prefab is loaded from Resources only while the first slot is empty, and it
        // must supply at least three level objects.
        if (levelObjects[0] == null) {
            GameObject g = Instantiate(Resources.Load("TreasureModels/TreasureModel" + treasureId, typeof(GameObject))) as GameObject;
            g.transform.parent = transform;
            g.transform.localPosition = Vector3.zero;
            TreasureInner ti = g.GetComponent<TreasureInner>();
            for (int i = 0; i < 3; i++) {
                levelObjects[i] = ti.levelObjects[i];
            }
        }
    }

	/// <summary>
	/// True once the current time passes nextTime; coinSpawned then pushes nextTime forward by
	/// nextCoinDelta.
	/// </summary>
	public bool shouldSpawnCoin() {
        return Time.time > nextTime;
    }

    public void coinSpawned() {
        nextTime = Time.time + nextCoinDelta;
    }

    public bool isWorking() {
        return working;
    }

    /// <summary>
    /// Coins still collectable, which is 0 while the building is locked or working.
    /// </summary>
    public int getCoinsToGet() {
        if(unlocked) {
            if(working) {
                return 0;
            } else {
                return coinsToGet;
            }
        } else {
            return 0;
        }
    }

    public CoinsBag getCurrentBag() {
        return currentBag;
    }

    public void decreaseCoins(int num) {
        // Counts down only while coins remain; each collection then hides and drops the current
        // bag and brings in the panel if there is one.
        if(coinsToGet > 0) {
            coinsToGet -= num;
            
            if(panel != null) {
                panel.BringIn();
            }

            if(currentBag != null) {
                currentBag.hide();
                currentBag = null;
            }
        }

        // Work starts only when the count reaches exactly 0; for example, 10 minus 4 leaves 6, and
        // nothing starts.
        if(coinsToGet == 0) {
            setWorking(true);
        }
    }

    /// <summary>
    /// Restores a running cycle from its remaining seconds: with fullWorkTime 90 and 30 s left, 60
    /// s count as elapsed. A value of 0 or less marks the cycle as complete, so the next Update
    /// finishes it.
    /// </summary>
    public void setRemainingTime(float t) {
        working = true;
        if(t > 0) {
            currentWorkTime = fullWorkTime - t;
            if(currentWorkTime < 0) {
                currentWorkTime = 0;
            }
        } else {
            currentWorkTime = fullWorkTime;
        }
    }

    protected void setWorking(bool clearTime = true) {
        working = true;
        // Restarts coin pacing from the current time.
        nextTime = nextCoinDelta + Time.time;

        if (clearTime) {
            currentWorkTime = 0;
        }
        
        // Needs currentLevel to be 0 or more; if the current level's object has a TreasureModel,
        // its start plays the animation.
        TreasureModel tm = levelObjects[currentLevel].GetComponent<TreasureModel>();
        if (tm != null) {
            tm.start();
        }
        
        touristsNum = touristsBase + (int)(Random.value * touristsDiff);
        spawnTourists(touristsNum);
    }

    protected void spawnTourists(int num) {
        touristsList = new List<Tourist>();
        // Tourists alternate sides, starting on a random one, and each one is placed further out
        // than the last.
        bool left = Random.value > 0.5f;
        Vector3 vec = left ? -touristsVec : touristsVec;
        Vector3 pos = transform.position + vec;
        Vector3 currentVec = touristsVec;
        for (int i = 0; i < num; i++) {
            vec = left ? -currentVec : currentVec;
            pos = transform.position + vec;
            spawnTourist(pos, left, i);
            left = !left;
            currentVec += Vector3.right * (0.5f + Random.value);
        }
		// StartCoroutine needs an active object, so the cheer is skipped while the building is
		// inactive.
		if(gameObject.activeInHierarchy) {
        	StartCoroutine(scheduledPlayCheer(0.7f));
		}
    }

    IEnumerator scheduledPlayCheer(float t) {
        yield return new WaitForSeconds(t);
        // The cheer plays only while the start screen is current.
        if(GameEngine.instance.guiController.getCurrentScreen() == GUIScreen.START) {
            SoundEngine.getInstance().playEnvironmentEffect(EnvironmentEffect.CHEER);
        }
    }

    public void setVisible(bool flag) {
        Renderer[] rs = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++) {
            rs[i].enabled = flag;
        }
    }

    protected void spawnTourist(Vector3 pos, bool left, int index) {
        GameObject g = Instantiate(GameEngine.instance.park.touristPrefab, pos, Quaternion.identity) as GameObject;
        Tourist tt = g.GetComponent<Tourist>();
        // The offset of touristFirstLoc, with each pair of tourists placed 0.3 further along x:
        // indices 0 and 1 share an offset, and 2 and 3 sit 0.3 further. For the left side the
        // whole offset is negated.
        Vector3 dest = touristFirstLoc.transform.position - transform.position + (index / 2) * Vector3.right * 0.3f;
        if (left) {
            dest = -dest;
        }
        tt.transform.parent = transform;
        dest = dest + transform.position;
        tt.goTo(left, dest);
        touristsList.Add(tt);
    }

    public void setProduced() {
        currentWorkTime = fullWorkTime;
    }

    public float getRemainingTime() {
        float res = 0;
        if(working) {
            res = fullWorkTime - currentWorkTime;
            if(res < 0) {
                res = 0;
            }
        }
        return res;
    }

    protected void handleProduction() {
        if(unlocked) {
            if(working) {
                currentWorkTime += Time.deltaTime;
                // Once elapsed time reaches fullWorkTime, the cycle ends: income is recomputed, a
                // fresh bag spawns, the animation stops, the tourists walk away and the engine is
                // notified.
                if (currentWorkTime >= fullWorkTime) {
                    working = false;
                    coinsToGet = getIncomeRise();
                    spawnBag(coinsToGet);
                    TreasureModel tm = levelObjects[currentLevel].GetComponent<TreasureModel>();
                    if (tm != null) {
                        tm.stop();
                    }
                    clearTourists();
                    GameEngine.instance.handleTreasureBuildingWorkDone(this);
                }
                if(GameEngine.instance.guiController.startScreen.isVisible() && GameEngine.instance.guiController.startScreen.getCurrentTreasure() == this) {
                }
            }
        }
    }

    protected void spawnBag(int coins) {
        // Each building keeps one bag; any old bag is destroyed before it is replaced.
        if(currentBag != null) {
            Destroy(currentBag.gameObject);
        }
        GameObject g = Instantiate(GameEngine.instance.bagPrefab, transform.position + bagDelta, Quaternion.identity) as GameObject;
        currentBag = g.GetComponent<CoinsBag>();
        // Bags are parented to the park house rather than to this building.
        g.transform.parent = GameEngine.instance.park.house.transform;
        currentBag.show(coins, this);
    }

    public Vector3 getRandomTouristPosition() {
        if(touristsList != null && touristsList.Count > 0) {
            // The index is capped because Random.value can be 1; when there are no tourists,
            // dailyIncomePosition is used instead.
            int i = Mathf.Min((int)(touristsList.Count * UnityEngine.Random.value), touristsList.Count - 1);
            return touristsList[i].transform.position;
        }
        return dailyIncomePosition.position;
    }

    public Vector3 getTouristCoinPosition() {
        return getRandomTouristPosition() + touristDelta;
    }

    protected void clearTourists() {
        if(touristsList != null) {
            for (int i = 0; i < touristsList.Count; i++) {
                touristsList[i].goBack();
            }
            // Tourists destroy themselves after goBack, so the list only drops its references.
            touristsList.Clear();
        } else {
            touristsList = new List<Tourist>();
        }
    }

    void Update() {
        handleProduction();
    }

    /// <summary>
    /// Fraction of the cycle that has elapsed; for example, 45 of 90 s gives 0.5.
    /// </summary>
    public float getWorkFactor() {
        return currentWorkTime / fullWorkTime;
    }

    /// <summary>
    /// Reports the upgrade count and the next threshold: the first threshold until it is reached,
    /// then the second.
    /// </summary>
    public void getUpgradeProgress(out int current, out int nextVal) {
        current = upgradeCounter;
        if (upgradeCounter >= GameEngine.firstLevelUpgrade) {
            nextVal = GameEngine.secondLevelUpgrade;
        } else {
            nextVal = GameEngine.firstLevelUpgrade;
        }
    }

    public bool isClean() {
        return true;
    }

    public bool isUnlocked() {
        // Judged by the level rather than the unlocked flag; showLevel sets both.
        return currentLevel >= 0;
    }

    public GameObject getModel() {
        // Falls back to the first slot while the building is locked, so a model can still be
        // shown.
        if (currentLevel >= 0) {
            return levelObjects[currentLevel];
        } else {
            return levelObjects[0];
        }
    }

    public int getLevelNumber() {
        return currentLevel + 1;
    }

    public float getIncomeTime() {
        return incomeTime;
    }

    public int getIncomeRise() {
        // A locked building earns nothing.
        if(currentLevel == -1) {
            return 0;
        }
        int res = currentLevel;
        if(currentLevel >= incomeRise.Length) {
            currentLevel = incomeRise.Length - 1;
            res = currentLevel;
        }
        return incomeRise[res];
    }
}
