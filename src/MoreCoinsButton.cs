using UnityEngine;

public class MoreCoinsButton : MonoBehaviour {

	public SpriteText price;
	public ProductsConsumable product;


	public void init(string pri){
		price.Text=pri;

	}

	/// <summary>
	/// The purchase request is sent before the click sound plays.
	/// </summary>
	public void performBuy(){
		GameEngine.instance.performBuyProduct(product);
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
