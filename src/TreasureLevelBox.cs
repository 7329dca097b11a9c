/*
 * Places a scaled miniature of a treasure inside a level box on the GUI layer.
 */
using UnityEngine;

public class TreasureLevelBox : MonoBehaviour {

    public Transform miniaturePosition;
    protected GameObject miniature;
    protected Vector3 miniatureScale = new Vector3(1.1f, 1.1f, 1f);

    public void setForLevel(int lev, GameObject miniaturePrefab) {
        // Any earlier miniature is destroyed first, so repeated calls leave only one.
        if (miniature != null)
            Destroy(miniature);
        miniature = (GameObject)Instantiate(miniaturePrefab, miniaturePosition.position, Quaternion.identity);
        miniature.transform.parent = transform;
        miniature.transform.localScale = miniatureScale;
        GameEngine.SetLayerRecursively(miniature, GUIController.GUI_LAYER);
    }
}
