/*
 * Opens individual house parts and shows only the parts whose required feature is in a given list.
 */
using UnityEngine;
using System.Collections.Generic;

public class House : MonoBehaviour {

    public HousePart[] parts;

    public void openPart(HousePartType part) {
        if (parts[(int)part].gameObject.activeInHierarchy)
            parts[(int)part].open();
    }

    public void showHouseForFeatures(List<int> features) {
        for (int i = 0; i < parts.Length; i++) {
            // A required feature of 0 means the part is always shown.
            if ((int)parts[i].requiredFeature ==0 || features.Contains((int)parts[i].requiredFeature)) {
                parts[i].gameObject.SetActive(true);
            } else {
                parts[i].gameObject.SetActive(false);
            }
        }
    }
}
