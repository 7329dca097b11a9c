/*
 * A GameScreen with no additions, shown with a delay by InHouseScreen.
 */
using UnityEngine;

public class InHouseButton : GameScreen {


}
