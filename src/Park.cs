/*
 * Tracks the treasure buildings and the house placed along a horizontal park and answers position
 * queries over them. Awake registers every building by treasure id and hides it. init then
 * collects the transforms of owned buildings plus the house into allBuilds, which the nearest,
 * first and last queries scan by x. The check-income methods pick the closest idle building on one
 * side and cache it for the matching getter. It also spawns hero figures parented to the house and
 * moves remaining treasure timers into and out of PlayerVals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Park : MonoBehaviour {

    public House house;
    public List<TreasureBuilding> buildings;
    /// <summary>
    /// Keyed by treasureId; Awake fills it from buildings, and loadBuilding adds any entry still
    /// missing.
    /// </summary>
    protected Dictionary<int, TreasureBuilding> buildingsDict;
    public Transform basePlPos;
    public Transform nextPlayerPos;
    protected List<Player> currentPlayers;
    /// <summary>
    /// Transforms of loaded buildings followed by the house; filled by init, so every position
    /// query needs init first.
    /// </summary>
    protected List<Transform> allBuilds;
    public GameObject touristPrefab;

    public Transform leftEnd;
    public Transform rightEnd;
    protected TreasureBuilding leftIncomeBuilding;
    protected TreasureBuilding rightIncomeBuilding;

    public string[] treasuresNames;
    public Transform buildCont;

    void Awake() {
        buildingsDict = new Dictionary<int, TreasureBuilding>();
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null) {
                // Dictionary.Add throws on a repeated treasureId, so ids must be unique within
                // buildings.
                buildingsDict.Add(buildings[i].treasureId, buildings[i]);
                buildings[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finds the active, idle building closest on the left of p by keeping the largest x below p.x.
    /// For example, buildings at x = -5, -2 and 3 with p.x = 0 give the one at -2. The result stays
    /// cached for getLeftIncomeBuilding.
    /// </summary>
    public bool checkIncomesAvailableOnLeft(Vector3 p) {
        leftIncomeBuilding = null;
        for (int k = 0; k < buildings.Count; k++) {
            if (buildings[k] != null && buildings[k].gameObject.activeInHierarchy) {
                if (buildings[k].transform.position.x < p.x && !buildings[k].isWorking()) {
                    if (leftIncomeBuilding == null) {
                        leftIncomeBuilding = buildings[k];
                    } else if (buildings[k].transform.position.x > leftIncomeBuilding.transform.position.x) {
                        leftIncomeBuilding = buildings[k];
                    }
                }
            }
        }
        return leftIncomeBuilding != null;
    }

    public TreasureBuilding getLeftIncomeBuilding() {
        return leftIncomeBuilding;
    }

    public TreasureBuilding getRightIncomeBuilding() {
        return rightIncomeBuilding;
    }

    /// <summary>
    /// Mirror of the left check: keeps the smallest x above p.x, caching it for
    /// getRightIncomeBuilding.
    /// </summary>
    public bool checkIncomesAvailableOnRight(Vector3 p) {
        rightIncomeBuilding = null;
        for (int k = 0; k < buildings.Count; k++) {
            if (buildings[k] != null && buildings[k].gameObject.activeInHierarchy) {
                if (buildings[k].transform.position.x > p.x && !buildings[k].isWorking()) {
                    if (rightIncomeBuilding == null) {
                        rightIncomeBuilding = buildings[k];
                    } else if (buildings[k].transform.position.x < rightIncomeBuilding.transform.position.x) {
                        rightIncomeBuilding = buildings[k];
                    }
                }
            }
        }
        return rightIncomeBuilding != null;
    }

    /// <summary>
    /// Only buildings already active get their visibility changed; hidden ones stay hidden.
    /// </summary>
    public void setActive(bool flag) {
        house.gameObject.SetActive(flag);
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null && buildings[i].gameObject.activeInHierarchy) {
                buildings[i].setVisible(flag);
            }
        }
    }

    public TreasureBuilding getBuilding(int bid) {
        // Throws KeyNotFoundException for an unknown id; getTreasure returns null instead.
        return buildingsDict[bid];
    }

    /// <summary>
    /// Picks by list order, not by position.
    /// </summary>
    public TreasureBuilding getFirstBuildingWithIncome() {
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null && buildings[i].gameObject.activeInHierarchy) {
                if (!buildings[i].isWorking()) {
                    return buildings[i];
                }
            }
        }
        return null;
    }

    public void init() {
        allBuilds = new List<Transform>();
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null && GameEngine.instance.playerVals.getOwnedTreasures(buildings[i].treasureId) != 0) {
                loadBuilding(i);
            }
        }
        // The house goes in last, so allBuilds is never empty after init, and getUnlockedBuildings
        // subtracts one for it.
        allBuilds.Add(house.transform);
    }

    protected void loadBuilding(int i) {
        // These checks keep both collections free of duplicates when a building is loaded more
        // than once.
        if (!buildingsDict.ContainsKey(buildings[i].treasureId)) {
            buildingsDict.Add(buildings[i].treasureId, buildings[i]);
        }
        if (!allBuilds.Contains(buildings[i].transform))
            allBuilds.Add(buildings[i].transform);
    }

    /// <summary>
    /// Returns the leftmost transform; getLastBuilding does the same scan for the largest x.
    /// </summary>
    public Transform getFirstBuilding() {
        Transform ret = allBuilds[0];
        for (int i = 1; i < allBuilds.Count; i++) {
            if (ret.position.x > allBuilds[i].position.x) {
                ret = allBuilds[i];
            }
        }
        return ret;
    }

    public Transform getLastBuilding() {
        Transform ret = allBuilds[0];
        for (int i = 1; i < allBuilds.Count; i++) {
            if (ret.position.x < allBuilds[i].position.x) {
                ret = allBuilds[i];
            }
        }
        return ret;
    }

    public int getUnlockedBuildings() {
        // Counts loaded buildings only, leaving out the house.
        return allBuilds.Count - 1;
    }

    /// <summary>
    /// Returns null when nothing lies strictly left of pos; the house counts as a building here.
    /// </summary>
    public Transform getNearestBuildingOnLeft(float pos) {
        Transform ret = null;
        float min = float.PositiveInfinity;
        for (int i = 0; i < allBuilds.Count; i++) {
            if (allBuilds[i].position.x < pos) {
                float distance = Mathf.Abs(allBuilds[i].transform.position.x - pos);
                if (distance < min) {
                    min = distance;
                    ret = allBuilds[i];
                }
            }
        }
        return ret;
    }

    public Transform getNearestBuilding(float pos) {
        Transform ret = null;
        float min = float.PositiveInfinity;
        for (int i = 0; i < allBuilds.Count; i++) {
            float distance = Mathf.Abs(allBuilds[i].transform.position.x - pos);
            if (distance < min) {
                min = distance;
                ret = allBuilds[i];
            }
        }
        return ret;
    }

    public Transform getNearestBuildingOnRight(float pos) {
        Transform ret = null;
        float min = float.PositiveInfinity;
        for (int i = 0; i < allBuilds.Count; i++) {
            if (allBuilds[i].position.x > pos) {
                float distance = Mathf.Abs(allBuilds[i].transform.position.x - pos);
                if (distance < min) {
                    min = distance;
                    ret = allBuilds[i];
                }
            }
        }
        return ret;
    }

    public void setHeroes(Player plPref, List<ShopPlayer> players) {
        // Heroes are spaced by the step from basePlPos to nextPlayerPos, starting one step out:
        // with base x = 0 and next x = 1, three heroes stand at x = 1, 2 and 3.
        Vector3 pDelta = nextPlayerPos.position - basePlPos.position;
        if (currentPlayers != null) {
            // Heroes from an earlier call are destroyed first, so only the current line-up exists.
            for (int i = 0; i < currentPlayers.Count; i++) {
                Destroy(currentPlayers[i].gameObject);
            }
        }
        currentPlayers = new List<Player>();
        for (int i = 0; i < players.Count; i++) {
            Vector3 newCp = (i + 1) * pDelta;
            spawnHero(plPref.gameObject, players[i], basePlPos.position + newCp);
        }
        moveHeroes();
    }

    public void moveHeroes() {
        for (int i = 0; i < currentPlayers.Count; i++) {
            // Each hero slides over 0.3 seconds to a z 0.1 to 0.2 below basePlPos's; the random
            // depth keeps heroes from sharing one z.
            LeanTween.move(currentPlayers[i].gameObject,
                new Vector3(currentPlayers[i].transform.position.x, currentPlayers[i].transform.position.y,
                basePlPos.position.z - (0.1f + UnityEngine.Random.value / 10)), 0.3f);
        }
    }

    IEnumerator scheduledSpawnHero(GameObject pref, ShopPlayer data, Vector3 pos, float t) {
        yield return new WaitForSeconds(t);
        spawnHero(pref, data, pos);
    }

    protected void spawnHero(GameObject pref, ShopPlayer data, Vector3 pos) {
        GameObject obj = (GameObject)Instantiate(pref, pos, Quaternion.identity);
        Player pl = obj.GetComponent<Player>();
        pl.turnLight(false);
        pl.init(null, data);
        // Parented to the house, so hiding the house through setActive hides the heroes as well.
        pl.transform.parent = house.transform;

        currentPlayers.Add(pl);
        LeanTween.move(obj, obj.transform.position - Vector3.forward * 0.001f, 1f);
    }

    public string getTreasureName(int id) {
        if (buildingsDict.ContainsKey(id))
            return buildingsDict[id].treasureName;
        // Unknown ids fall back to the literal "BUILDING".
        return "BUILDING";
    }

    public TreasureBuilding getTreasure(int id) {
        if (buildingsDict.ContainsKey(id))
            return buildingsDict[id];
        return null;
    }

    public void openHouse() {
        house.openPart(HousePartType.MAIN);
    }

    /// <summary>
    /// Sums getCoinsToGet over every non-null building, whether or not it is shown.
    /// </summary>
    public int getBuildingsIncome() {
        int total = 0;
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null) {
                total += buildings[i].getCoinsToGet();
            }
        }
        return total;
    }

    public void showAllBuildings() {
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null) {
                loadBuilding(i);
                // Shows each building at level 0 with an upgrade counter of 1.
                showBuilding(buildings[i].treasureId, 0, 1);
            }
        }
    }

    /// <summary>
    /// Subtracts time spent away from each owned building's stored remaining time, clamped at zero:
    /// 120 left and 50 away gives 70, while 200 away gives 0. With allTreasures set, every building
    /// is updated.
    /// </summary>
    public void updateTreasuresTimes(float timeFromQuit) {
        PlayerVals pv = GameEngine.instance.playerVals;
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null) {
                if (pv.getOwnedTreasures(buildings[i].treasureId) > 0 || pv.allTreasures) {
                    float remTime = pv.getTreasureRemainingTime(buildings[i].treasureId);
                    remTime -= timeFromQuit;
                    if (remTime < 0)
                        remTime = 0;
                    buildings[i].setRemainingTime(remTime);
                }
            }
        }
    }

    /// <summary>
    /// Copies the timers of unlocked buildings into PlayerVals, then saves them in one call.
    /// </summary>
    public void storeTreasuresTimes() {
        PlayerVals pv = GameEngine.instance.playerVals;
        for (int i = 0; i < buildings.Count; i++) {
            if (buildings[i] != null && buildings[i].isUnlocked()) {
                pv.setTreasureRemainingTime(buildings[i].treasureId, buildings[i].getRemainingTime());
            }
        }
        pv.saveTreasureTimes();
    }

    public void showBuilding(int treasureId, int level, int upgradeCounter) {
        // treasureId is used as an index into buildings as well as a dictionary key, so it must be
        // within the list's range.
        if (buildings[treasureId] != null) {
            loadBuilding(treasureId);
        }
        if (buildingsDict.ContainsKey(treasureId)) {
            buildingsDict[treasureId].showLevel(level, upgradeCounter);
            // The first show activates the building, which loadBuilding has already put in
            // allBuilds; repeated calls only update its level.
            if (!buildingsDict[treasureId].gameObject.activeInHierarchy) {
                Debug.Log("Showing building: " + treasureId);
                buildingsDict[treasureId].gameObject.SetActive(true);
            }
        }
    }
}
