/*
 * Fills a treasure detail screen: one miniature box per reached level, laid out by the layout set
 * for that level count, plus the upgrade progress toward the next level, the localized name and
 * two income widgets. init stores the level and treasure that the LocaleChanged handler,
 * subscribed in Awake, uses to rebuild the localized labels.
 */
using UnityEngine;
using GameToolkit.Localization;
using GameToolkit.Localization.Internal;

public class TreasureInfoScreen : GameScreen {

    public TreasureLevelBox[] boxes;
    public SpriteText toLevelLabel;
    public LocalizedEZGUILabel treasureName;
    public DailyIncome income;
    public DailyIncome income2;
    public LocalizedEZGUILabel levelLabel;
    public LocalizedEZGUILabel toLev;
    public Color[] levelColors;
    public ElemsPoses[] poses;
    public GameObject[] backs;
    public LocalizedText toLevelLocalized;
    public LocalizedText levelLocalized;

    protected int levToSet;
    protected TreasureBuilding tbuild;
    protected System.EventHandler<LocaleChangedEventArgs> localeChanged;

    void Awake() {
        // The handler is kept in a field so OnDestroy can remove the same delegate; at level 3 or
        // above it leaves the level labels untouched.
        Localization.Instance.LocaleChanged += localeChanged = (sender, e) => {
            if (levToSet < 3) {
                toLev.setLocalizedText(toLevelLocalized.Value + " " + levelLocalized.Value + " " + (levToSet + 1));
                levelLabel.setLocalizedText(levelLocalized.Value + " " + (levToSet));
            }
            if( tbuild != null) {
                treasureName.setLocalizedText(tbuild.treasureLocalizedName.Value);
            }
        };
    }

    void OnDestroy() {
        Localization.Instance.LocaleChanged -= localeChanged;
    }

    public void init(TreasureBuilding treasure) {
        tbuild = treasure;
        int levNum = treasure.getLevelNumber();
        // Needs at least one level, since the layout and back are chosen at index levNum - 1; for
        // example, levNum 2 places boxes 0 and 1 at poses[1].positions[0] and [1].
        for (int i = 0; i < levNum; i++) {
            boxes[i].setForLevel(i, treasure.miniaturePrefab);
            boxes[i].gameObject.SetActive(true);
            boxes[i].transform.position = poses[levNum - 1].positions[i].position;
        }
        for (int i = levNum; i < boxes.Length; i++) {
            boxes[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < backs.Length; i++) {
            // Only the back matching the level count stays active.
            backs[i].SetActive(i == levNum - 1);
        }
        int current = 0;
        int total = 0;
        treasure.getUpgradeProgress(out current, out total);
        levToSet = levNum;
        // Below level 3 the label shows progress toward the next level; at 3 or above it reads
        // "FULL" in levelColors[2].
        if (levNum < 3) {
            toLevelLabel.Text = "" + current + "/" + total;
            toLev.setLocalizedText(toLevelLocalized.Value + " " + levelLocalized.Value + " " + (levNum + 1));
            toLevelLabel.SetColor(levelColors[levNum - 1]);
        } else {
            toLevelLabel.Text = "FULL";
            toLev.setLocalizedText("UPGRADE");
            toLevelLabel.SetColor(levelColors[2]);
        }
        treasureName.setLocalizedText(treasure.treasureLocalizedName.Value);
        income.setValue(treasure.getIncomeRise(), treasure.getIncomeTime());
        income2.setValue(treasure.getIncomeRise(), treasure.getIncomeTime());
        levelLabel.setLocalizedText(levelLocalized.Value + " " + levNum);
    }
}
