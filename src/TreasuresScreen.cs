/*
 * Shows the treasure list under white ambient light, refreshing all cards and the unlocked-count
 * label on each show, and passes touches to the list only while visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasuresScreen : GameScreen {

    public TreasuresList treausresList;
    protected Color ambientCl;

    public SpriteText treasuresCounter;

    public void init(List<TreasureBuilding> buildings) {
        treausresList.init(buildings, this);
        // The ambient colour at init time is what hide restores, so init should come before hide.
        ambientCl = RenderSettings.ambientLight;
    }

    public void scrollTo(int id) {
        treausresList.scrollTo(id);
    }

    protected void updateTreasuresCounter() {
        int unlocked = GameEngine.instance.getUnlockedBuildingsNumber();
        // For example, 4 unlocked of 12 prints "TREASURES:" and then "4/12" on the next line.
        treasuresCounter.Text = "TREASURES: \n"+ unlocked + "/" + GameEngine.instance.getBuildingsNumber();
    }

    public override void show() {
        base.show();
        RenderSettings.ambientLight = Color.white;
        updateTreasures();
    }

    protected void updateTreasures() {
        treausresList.update();
        updateTreasuresCounter();
    }

    public override void hide() {
        base.hide();
        RenderSettings.ambientLight = ambientCl;
    }

    public void updateState(TreasureBuilding building) {

    }

    void Update() {
        if (isVisible()) {
            treausresList.handleTouch();
        }
    }
}
