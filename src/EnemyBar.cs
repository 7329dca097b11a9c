/*
 * A ValueBar with no added behaviour, kept as its own type.
 */
using UnityEngine;

public class EnemyBar : ValueBar {
}
