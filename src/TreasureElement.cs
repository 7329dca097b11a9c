/*
 * Renders one treasure card: a scaled copy of the building's model on the GUI layer, with its
 * name, level, income and upgrade progress. Locked treasures are drawn in switched materials and
 * with a "???" name. init must run before update, since update relies on the building and the
 * material switchers that init creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureElement : MonoBehaviour {

    public SpriteText treasureName;
    public SpriteText levelName;
    public SpriteText upgradeProgress;
    public DailyIncome dailyIncome;
    protected TreasureBuilding building;
    protected GameObject model;
    public Transform modelPosition;
    protected Vector3 modelScale = new Vector3(1.7f, 1.7f, 1f);
    protected List<MaterialSwitcher> switchers;

    public GameObject levelBoard;
    public GameObject pajeczyna;
    public List<Renderer> renderersToSwitch;

    public void init(TreasureBuilding build) {
        building = build;
        model = (GameObject)Instantiate(build.getModel(), modelPosition.position, Quaternion.identity);
        model.transform.parent = transform;
        model.transform.localPosition = modelPosition.localPosition;
        model.transform.localScale = modelScale;
        GameEngine.SetLayerRecursively(model, GUIController.GUI_LAYER);

        switchers = new List<MaterialSwitcher>();
        Renderer[] rends = model.GetComponentsInChildren<Renderer>();
        int renderOffset = renderersToSwitch.Count; //to define which renderers use different material
        renderersToSwitch.AddRange(rends);
        
        // Inspector-listed renderers (indices below renderOffset) get the grayscale material, and
        // the model's own renderers get the black one: with 2 listed and 5 model renderers,
        // indices 0–1 go gray and 2–6 black.
        for (int i = 0; i < renderersToSwitch.Count; i++) {
            MaterialSwitcher switcher = renderersToSwitch[i].gameObject.AddComponent<MaterialSwitcher>();
            if (i < renderOffset)
                switcher.init(GameEngine.instance.guiController.grayScaleMaterial);
            else
                switcher.init(GameEngine.instance.guiController.blackMaterial);
            switchers.Add(switcher);
        }
    }

    public void update() {
        levelName.Text = "LVL " + building.getLevelNumber();
        // Passing 0 as the period makes DailyIncome print "/0" plus its unit if it has a time
        // label.
        dailyIncome.setValue(building.getIncomeRise(), 0);
        updateUnlocked(building.isUnlocked());
        // The pajeczyna object is shown while the building is not clean.
        pajeczyna.SetActive(!building.isClean());
    }

    protected void updateUnlocked(bool unlock) {
        for (int i = 0; i < switchers.Count; i++) {
            switchers[i].setGrayScale(!unlock);
        }
        levelBoard.SetActive(unlock);
        treasureName.Text = unlock?building.treasureName:"???";
        // Spine animations anywhere in the card only run while the treasure is unlocked.
        var anims = GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();
        for (int i = 0; i < anims.Length; i++) {
            anims[i].enabled = unlock;
        }

        int current = 0;
        int total = 10;
        if (unlock) {
            // The out parameters overwrite the defaults; a current value of 100 or more prints
            // "MAX UPGRADE" instead of the fraction.
            building.getUpgradeProgress(out current, out total);
            if (current < 100) 
                upgradeProgress.Text = "UPGRADE PROGRESS: " + current + "/" + total;
            else
                upgradeProgress.Text = "MAX UPGRADE";

        } else {
            upgradeProgress.Text = "IS FOUND AROUND " + building.depthOfOccurence;
        }
    }

    public TreasureBuilding getTresureBuilding() {
        return building;
    }
}
