/*
 * Represents one node on a level map. It shows its name, a lock while inactive, a continue price,
 * a spot visual chosen by its type, and a treasure or question marker, and it draws lines to the
 * locations that follow it. init must run first, because it sets the label and state and builds
 * the specials map that getSpecial reads. placeLines reads isActive on its neighbours, so their
 * state should be updated before lines are placed. tryPlayingLocation passes the level,
 * checkpoint, computed price and type to the game engine.
 */
using UnityEngine;
using System.Collections.Generic;

public class Location : MonoBehaviour {

    public LocationType type;

    public LocationSpot[] spots;

    protected int locationId;
    public string name;
    public SpriteText label;

    public SpriteText prize;

    public int destLevelId;
    public int destCheckpointIndex;

    public int treasureId;

    public Location[] nextLocations;

    public List<LocationSpecial> specials;
    /// <summary>
    /// Built in initMap from specials; a duplicate loc in specials makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<Location, SpecialLine> specialsMap;

    protected Vector3 placeDelta = new Vector3(0, 0, 0.1f);

    public GameObject linePrefab;

    protected bool active;

    public int startScore;

    public GameObject pay;

    public GameObject lockObj;
    public GameObject question;
    public GameObject treasure;

    protected int currentPrice;
    public int continuePrize = 5;

	public bool needFindTreasure = true;

    public void init(bool act) {
        label.Text = name;
        updateState(act);
        initMap();
    }

    protected void initMap() {
        specialsMap = new Dictionary<Location, SpecialLine>();
        for (int i = 0; i < specials.Count; i++) {
            specialsMap.Add(specials[i].loc, specials[i].special);
        }
    }

    public int getCurrentContinuePrice() {
        return currentPrice;
    }

    public void updateState(bool act) {
        active = act;
        lockObj.SetActive(!active);

        int discount = GameEngine.instance.getLiftDiscount();
        // The price is continuePrize minus the lift discount, forced to 0 once the game has been
        // finished and clamped at 0; for example, 5 with a discount of 7 gives 0.
        currentPrice = continuePrize - discount;

        if(GameEngine.instance.playerVals.wasGameFinished()) {
            currentPrice = 0;
        }

        if(currentPrice < 0) {
            currentPrice = 0;
        }

        prize.Text = "" + currentPrice;

        float w = prize.GetWidth(prize.Text);
        // Moves the price label along x by half its text width minus 0.2, so its placement follows
        // the width of the digits shown.
        prize.transform.localPosition = new Vector3(w / 2f - 0.2f, prize.transform.localPosition.y, prize.transform.localPosition.z);

        prize.gameObject.SetActive(active && currentPrice > 0);
        // pay mirrors whether the price label ended up visible, which needs the location to be
        // active and the price to be above 0.
        pay.SetActive(prize.gameObject.activeInHierarchy);

        for (int i = 0; i < spots.Length; i++) {
            // Only the spot whose index equals the type's integer value is shown, and setActive is
            // called on that spot alone.
            spots[i].gameObject.SetActive(i == (int)type);
            if(spots[i].gameObject.activeInHierarchy) {
                spots[i].setActive(active);
            }
        }

		// The markers are left untouched when the location is inactive or needs no treasure.
		if(active && needFindTreasure) {
			if(GameEngine.instance.playerVals.hasFoundTreasure(treasureId)) {
				treasure.SetActive(true);
				question.SetActive(false);
			} else {
				treasure.SetActive(false);
				question.SetActive(true);
			}
		}
    }

    public bool isEmpty() {
        return type == LocationType.EMPTY;
    }

    public void placeLines() {
        // Existing lines are cleared and destroyed first, so calling this again does not stack
        // duplicate lines.
        MapLine[] lines = GetComponentsInChildren<MapLine>();
        for (int i = 0; i < lines.Length; i++) {
            lines[i].clear();
            Destroy(lines[i].gameObject);
        }
        for (int i = 0; i < nextLocations.Length; i++) {
            bool full = isActive() && nextLocations[i].isActive();
            // An empty neighbour is passed through: the line to it is drawn full if any location
            // beyond it is active.
            if(nextLocations[i].isEmpty()) {
                for (int j = 0; j < nextLocations[i].nextLocations.Length; j++) {
                    full |= nextLocations[i].nextLocations[j].isActive();
                }
            }
            SpecialLine special = getSpecial(nextLocations[i]);
            placeLine(transform.position + placeDelta, nextLocations[i].transform.position + placeDelta, full, special);
        }
    }

    protected SpecialLine getSpecial(Location next) {
        if(specialsMap != null && specialsMap.ContainsKey(next)) {
            Debug.Log("Returning special: " + specialsMap[next]);
            return specialsMap[next];
        } else {
            return SpecialLine.NONE;
        }
    }

    public bool isActive() {
        return active;
    }

    protected void placeLine(Vector3 start, Vector3 dest, bool active, SpecialLine spec) {
        GameObject g = Instantiate(linePrefab) as GameObject;
        MapLine ml = g.GetComponent<MapLine>();
        ml.transform.parent = transform;
        ml.place(start, dest, active, spec);
    }

    public void tryPlayingLocation() {
        Debug.Log("Trying playing location level: " + name);
        // Only an active location, or debug mode, asks the engine to play.
        if(active || (bool)(GameEngine.instance.playerVals.debug)) {
            GameEngine.instance.tryPlayingLocation(destLevelId, destCheckpointIndex, currentPrice, type);
        }
    }
}
