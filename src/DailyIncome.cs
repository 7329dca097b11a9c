/*
 * Writes an income amount and its period into two sprite labels: 5 and 2.5f give "5" and "/2.5
 * MIN", or the localized abbreviation when one is set.
 */
using UnityEngine;

public class DailyIncome : MonoBehaviour {

    public SpriteText incomeVal;
    public SpriteText incomeTime;
    public GameToolkit.Localization.LocalizedText minAbr;

    public void setValue(int val, float incomeT = 0f) {
        incomeVal.Text = string.Empty+ val;
        string appendix = " MIN";
        if (minAbr != null) {
            appendix = " "+ minAbr.Value;
        }
        if (incomeTime != null) {
            // Whole periods print without a decimal part, so 3f shows "/3".
            if ((int)incomeT == incomeT) {
                incomeTime.Text = "/" + ((int)incomeT) +appendix;
            } else {
                incomeTime.Text = "/" + incomeT +appendix;
            }
        }
    }
}
