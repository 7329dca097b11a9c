/*
 * Main start screen. It shows the side arrows, the logo and the no-ads panel, and switches its
 * buttons to match the treasure building in focus. Each visible frame it drives the work bar and
 * tourist coins while the building works. When work is done it switches once to collect mode,
 * guarded by newCoins, and handleTreasureCoinsGet takes the coins and returns to work mode. The
 * options button works as an extra focus target outside the base focus list, which the focus and
 * press overrides route around.
 */
using UnityEngine;

public class StartScreen : GameScreen {

	public TimeBar levelBar;
	public SpriteText levelNum;

	public GameScreen leftArrow;
	public GameScreen rightArrow;
	
	public MaskedBar workingBar;

	protected TreasureBuilding currentTreasure;
	

	public CoinsButton coinsButton;
	public GameObject collectButton;

	public GameObject playButton;

	public GameObject coinObjPrefab;

	/// <summary>
	/// When true, the next frame that finds the treasure idle calls setWorkDone, then clears the
	/// flag, so setWorkDone runs once per idle spell.
	/// </summary>
	protected bool newCoins;

	public GameScreen logoPanel;

	public IncomeSign leftIncome;
	public IncomeSign rightIncome;

	public GameObject leaderboardsButton;

	public GameObject digNowButton;

	public ScrolledArea scrolled;
	public GameScreen noAds;
	public FocusedButton optionsButton;

	public override void show () {
		base.show ();
		if(GameEngine.instance.hasTreasureOnLeft()){
			leftArrow.show();
		}
		if(GameEngine.instance.hasTreasureOnRight()){
			rightArrow.show();
		}
		showLogo();
		newCoins=true;

		// The scroll bounds are taken from the first and last building each time the screen opens.
		scrolled.init(GameEngine.instance.getFirstBuilding(),GameEngine.instance.getLastBuilding());

		if(GameEngine.instance.shouldShowNowAds()){
			noAds.show();
		}
	}

	protected override void focusUp ()
	{
		if(optionsButton!=null){
			// Up moves focus off the list onto the options button. Down clears it and refocuses
			// the same list index.
			defocus(currentFocusIndex);
			optionsButton.showFocus(true);
		}
	}

	protected override void focusDown ()
	{
		if(optionsButton!=null){
			optionsButton.showFocus(false);
		}
		setFocus(currentFocusIndex);
	}

	public override void handlePress ()
	{
		// While the options button holds focus, presses go to it and not to the focused list item.
		if(optionsButton!=null&&optionsButton.isFocused()){
			optionsButton.handlePress();
		}else{
			base.handlePress ();
		}
	}

	protected override void focusNext ()
	{
		// Stepping through the list first removes focus from the options button, so the two never
		// look focused together.
		if(optionsButton!=null&&optionsButton.isFocused()){
			optionsButton.showFocus(false);
		}
		base.focusNext ();
	}

	protected override void focusPrev ()
	{
		if(optionsButton!=null&&optionsButton.isFocused()){
			optionsButton.showFocus(false);
		}
		base.focusPrev ();
	}

	public void showLogo(){
		if(!logoPanel.isVisible()){											   
			logoPanel.show();
		}
	}

	public void showNoAds(){
		noAds.show();
	}

	public void hideLogo(){
		if(logoPanel.isVisible()){
			logoPanel.hide();
		}
	}

	public void showLeft(bool flag){
		if(flag){
			leftArrow.show();
		}else{
			leftArrow.hide();
		}
	}

	public void showIncomeOnLeft(bool income){
		if(income){
			leftIncome.show();
		}else{
			leftIncome.hide();
		}
	}

	public void showIncomeOnRight(bool income){
		if(income){
			rightIncome.show();
		}else{
			rightIncome.hide();
		}
	}

	public void showRight(bool flag){
		if(flag){
			rightArrow.show();
		}else{
			rightArrow.hide();
		}
	}
	private void Update(){
		if(isVisible()){
			if(currentTreasure!=null){
			// While working, the bar shows getWorkFactor, and each coin the building reports is
			// spawned at its tourist spot with value 0 and then acknowledged.
			if(currentTreasure.isWorking()){
					workingBar.setFactor(currentTreasure.getWorkFactor());
					if(currentTreasure.shouldSpawnCoin()){
						spawnCoin(currentTreasure.getTouristCoinPosition(),0);
						currentTreasure.coinSpawned();
					}
				}else if(newCoins){
					setWorkDone(currentTreasure);
					newCoins=false;
				}
			}

			scrolled.handleTouch();
		}

	}

	public int getCurrentCoins(){
		// Needs a current treasure; with none set this call fails.
		return currentTreasure.getCoinsToGet();
	}

	public void handleTreasureCoinsGet(int num){
		currentTreasure.decreaseCoins(num);
		coinsButton.setRemainingCoins(currentTreasure.getCoinsToGet());
		// Taking the last coin sets newCoins again, brings back the work bar, hides collect and
		// focuses list index 2. Either way a coin showing num appears at the daily income point.
		if(currentTreasure.getCoinsToGet()==0){
			newCoins=true;
			if(!workingBar.gameObject.activeInHierarchy){
				workingBar.gameObject.SetActive(true);
				workingBar.setFactor(currentTreasure.getWorkFactor());
			}
			if(collectButton.activeInHierarchy){
				collectButton.SetActive(false);
			}
			setFocus(2);
		}
		spawnCoin(currentTreasure.dailyIncomePosition.position,num);

	}
	
	public void spawnCoin(Vector3 pos,int val){

		// Each coin lives for 0.5 s and then is destroyed.
		GameObject coinOb=GameObject.Instantiate(coinObjPrefab,pos,Quaternion.identity) as GameObject;
		CoinObject inst=coinOb.GetComponent<CoinObject>();
		inst.init(val);
		Destroy(coinOb,0.5f);
		
	}

	public void updateForTreasure(TreasureBuilding tes){
		currentTreasure=tes;
		// newCoins is set again, so switching buildings always allows one more setWorkDone.
		newCoins=true;
		// A null treasure gives the empty layout: play and leaderboards are visible; work bar,
		// collect and dig-now are hidden. A real treasure shows dig-now, hides play and
		// leaderboards, and shows the bar or the collect button by work state.
		if(tes!=null){

			if(tes.isWorking()){
				if(!workingBar.gameObject.activeInHierarchy){
					workingBar.gameObject.SetActive(true);
					workingBar.setFactor(currentTreasure.getWorkFactor());
				}
				if(collectButton.activeInHierarchy){
					collectButton.SetActive(false);
				}

			}else{
				setWorkDone(currentTreasure);
			}
			if(playButton.gameObject.activeInHierarchy){
				playButton.SetActive(false);
			}

			digNowButton.SetActive(true);
			leaderboardsButton.SetActive(false);

		}else{
			playButton.SetActive(true);
			workingBar.gameObject.SetActive(false);
			collectButton.gameObject.SetActive(false);
			digNowButton.SetActive(false);
			leaderboardsButton.SetActive(true);
		}
	}

	public TreasureBuilding getCurrentTreasure(){
		return currentTreasure;
	}

	protected void setWorkDone(TreasureBuilding tes ){

		// Collect mode hides the bar, shows the collect button and sets the button's remaining
		// coin count.
		if(workingBar.gameObject.activeInHierarchy){
			workingBar.gameObject.SetActive(false);
		}
		if(!collectButton.activeInHierarchy){
			collectButton.SetActive(true);
		}
		coinsButton.setRemainingCoins(tes.getCoinsToGet());
	}

	public override void hide () {
		base.hide ();
		if(leftArrow.isVisible()){
			leftArrow.hide();
		}
		if(rightArrow.isVisible()){
			rightArrow.hide();
		}
		if(leftIncome.isVisible()){
			leftIncome.hide();
		}
		if(rightIncome.isVisible()){
			rightIncome.hide();
		}
		// The logo and no-ads panels are hidden without a visibility check, unlike the panels
		// above.
		logoPanel.hide();
		noAds.hide();
	}

	public void updateLevelBar(float val,int lev){
		levelBar.updateStripe(val);
		// Adding to string.Empty turns the level number into text.
		levelNum.Text=string.Empty+lev;
	}
}
