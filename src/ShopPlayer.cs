/*
 * Shop data for one playable character: display name, price, discount, skin, starting battery,
 * popularity and the prefab used in play.
 */
using UnityEngine;

public class ShopPlayer:MonoBehaviour
{
    public string playerName="MINER";

    public int playerPrice=100;

    public int playerId;

    public Player playablePlayer;

    public string skinName="normall";

    /// <summary>
    /// Passed to Player.init together with the player's id to compute the battery upgrade, which is
    /// divided by 50.
    /// </summary>
    public int initialBattery=50;

    public int playerDiscount=0;

    public ElementPopularity popularity;

    public GameObject shopModel;

    public GameObject heroSign;

    public bool unlockedByLike = false;

    public bool isPack()
    {
        return popularity==ElementPopularity.PACK;
    }
}
