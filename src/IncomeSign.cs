/*
 * A GameScreen with no behaviour beyond the base show, hide and focus handling.
 */
using UnityEngine;

public class IncomeSign : GameScreen {

}
