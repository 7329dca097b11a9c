using UnityEngine;

public class PrincessHelp : GameScreen {

	public TalkCloud talk;

	// Use this for initialization
	void Start () 
	{
		// Shows itself as soon as it starts, so the talk cloud begins without an explicit call.
		show();
	}

	public override void show()
	{
		base.show();
		talk.show();
	}
}
