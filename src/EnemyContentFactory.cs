/*
 * A content factory that also holds an array of cave enemies; content selection is inherited
 * unchanged.
 */
using UnityEngine;

public class EnemyContentFactory : CellContentFactory
{
    public CaveEnemy[] enemies;

}
