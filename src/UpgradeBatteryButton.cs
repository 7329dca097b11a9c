/*
 * Gives each child renderer a MaterialSwitcher at Awake. setEnabled grays them out and gates
 * handleClick, which forwards to the shop's battery upgrade.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeBatteryButton : MonoBehaviour
{
    protected List<MaterialSwitcher> switchers;
    /// <summary>
    /// False until setEnabled(true), so clicks do nothing before the shop enables the button.
    /// </summary>
    protected bool activeButton;

    public Material grayScaleMat;

    void Awake()
    {
        switchers = new List<MaterialSwitcher>();
        Renderer[] rend = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < rend.Length; i++)
        {
            switchers.Add(rend[i].gameObject.AddComponent<MaterialSwitcher>());
            // switchers[i] matches rend[i], because each iteration adds exactly one switcher.
            switchers[i].init(grayScaleMat);
        }
    }

    public void setEnabled(bool en)
    {
        for (int i = 0; i < switchers.Count; i++)
        {
            switchers[i].setGrayScale(en ? false : true);
        }
        activeButton = en;
    }

    public void handleClick()
    {
        if (activeButton)
        {
            GameEngine.instance.guiController.shop.upgradeBattery();
        }
    }
}
