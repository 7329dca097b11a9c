/*
 * A timed cut scene that scrolls a background each frame and shows a fresh copy of the current
 * player's playable character at playerPosition. When the scene is hidden, it tells the game
 * engine the scene is over.
 */
using UnityEngine;

public class WindaScene : TimedCutScene {
	
	public ScrolledRenderer scrolledBack;
	
	protected GameObject currentPlayer;
	
	protected Player player;
	
	public Transform playerPosition;

	
	public override void startScene(FollowCamera camera, GameEngine gameEngine, OnBoolActionDone onSceneEnd){
		base.startScene (camera, gameEngine, onSceneEnd);
		scrolledBack.start();
		
		
		
		ShopPlayer playerData = gameEngine.getCurrentPlayerData();
		// The copy from an earlier start goes before a fresh one is made.
		if (currentPlayer != null)
			Destroy(currentPlayer);

		GameObject playerObject = Instantiate(playerData.playablePlayer.gameObject) as GameObject;
		playerObject.transform.position = playerPosition.position;
		// The copy takes the parent and local scale of playerPosition, so it sits in that marker's
		// hierarchy at the marker's size.
		playerObject.transform.parent = playerPosition.parent;
		playerObject.transform.localScale =playerPosition.localScale;
		
		currentPlayer = playerObject;
		player = currentPlayer.GetComponent<Player>();
		player.init(null, playerData);
	}
	
	public override void onCutSceneHidden ()
	{
		GameEngine.instance.handleWindaSceneEnd();
	}
	
	protected override void handleScene ()
	{
		scrolledBack.animate();
	}
}
