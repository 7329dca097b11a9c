/*
 * Drives a boss character. Its state picks an animation define, and dynamite hits drain an energy
 * pool until it reaches zero and the boss dies. Once a player is registered with setWillDestroy,
 * the boss watches its height above that player and starts the scene's destroy action a single
 * time. Hurt and death are reported to the game engine and sound engine. followPlayer tweens the
 * boss two cells sideways toward the player's cell.
 */
using UnityEngine;
using Spine.Unity;

public class Boss : MonoBehaviour {

	public SkeletonAnimation anim;
	
	public AnimationDefine[] animDefines;
	
	public Transform bossPlaceDelta;

	protected float currentEnergy;
	
	protected float maxEnergy=1f;

	protected float oneHit=0.34f;
	
	protected bool alive;
	
	public EnemyEffect hurtEffect;
	
	public EnemyEffect diedEffect;
	
	public Transform hitTransform;
	
	public Transform removeTransform;
	
	public Transform centerPoint;
	
	public float moveSpeed=1f;
	
	
	protected BossState currentState;
	
	protected Player player;
	
	protected float resumeAttackDist=3f;
	
	protected bool wasResumed;
	
	protected BossScene bossScene;
	
	protected float jumpTime=0.3f;
	

	// Use this for initialization
	void Start () {
		// Every boss opens in the TALKING state, and energy starts full.
		applyState(BossState.TALKING);
		currentEnergy = maxEnergy;
		alive=true;
	}

	
	
	public void setScene(BossScene sc){
		bossScene = sc;
	}
	
	// Update is called once per frame
	void Update () {
		// wasResumed makes this fire only once, the first frame the boss is more than
		// resumeAttackDist (3) units above the registered player.
		if(player!=null && !wasResumed) {
			if((transform.position.y-player.transform.position.y)>resumeAttackDist){
				wasResumed = true;
				bossScene.destroyAction.performAction(player, GameEngine.instance.getCurrentEnvironment(), this, bossScene);
			}		
		}
	}
	
	public bool isBossAttacking(){
		return currentState==BossState.ATTACK;
	}
	
	public void setWillDestroy(Player pl){
		this.player =pl;
	}
	
	/// <summary>
	/// Returns 1 at full energy and 0 when dead.
	/// </summary>
	public float getEnergyFactor(){
		return currentEnergy/maxEnergy;
	}
	
	public virtual void applyState(BossState bs){
		currentState = bs;
		// animDefines is indexed by (int)bs, so it needs an entry for every BossState value that
		// is applied.
		animDefines[(int)bs].applyTo(anim);
	}
	
	void OnTriggerEnter2D(Collider2D collid){
		if(alive){
			InnerItem item  = collid.transform.GetComponentInParent<InnerItem>();
			if(item!=null && !item.isDestroyed()){
				Debug.Log("BOSS Has collided boss: "+collid.gameObject.name+" "+item.gameObject.name + " "+Time.time+" "+collid.transform.position);
			
			}
		}
	}
	
	public void applyHit(DynamiteItem item){
		applyHitPoints(getHitPoints(item));
	}
	
	/// <summary>
	/// Energy is clamped at 0, so an overkill hit lands exactly on 0 and triggers death; any
	/// smaller hit only reports hurt and plays the hurt sound.
	/// </summary>
	protected void applyHitPoints(float v){
		currentEnergy-=v;
		if(currentEnergy<0){
			currentEnergy=0;
		}
		if(currentEnergy==0){
			handleBossDied();
		}else{
			GameEngine.instance.onBossHurted(this);
			SoundEngine.getInstance().playEnemyEffect(hurtEffect);
		}
	
	}
	
	protected float getHitPoints(DynamiteItem item){
		if(GameEngine.instance.playerVals.debug){
		}
		// Damage falls off with the square root of the distance to hitTransform, clamped to 1..5.
		// A distance of 1 or less gives 0.2, 9 gives 0.2/3 ≈ 0.067, and 25 or more gives 0.04.
		// With maxEnergy 1, at least five hits are needed.
		float dist = Vector3.Distance(item.transform.position, hitTransform.position);
		Debug.Log ("HIT BOSS Distance: "+dist+" "+Time.time);
		dist = Mathf.Sqrt (dist);
		dist = Mathf.Clamp(dist, 1, 5);
		
		float damage = 0.20f/dist;
		Debug.Log("HIT POINTS: "+damage);
		return damage;
	}
	
	public bool isAlive(){
		return alive;
	}
	
	protected void handleBossDied(){
		// alive is cleared first, so OnTriggerEnter2D ignores later collisions.
		alive=false;
		GameEngine.instance.onBossDied(this);		
		applyState(BossState.DEFEATED);
		SoundEngine.getInstance().playEnemyEffect(diedEffect);
	}

	
	public LTDescr goTo(Vector3 pos, float time){
		return LeanTween.move(gameObject, pos, time);
		
	}
	
	public void followPlayer(Player pl, TerrainRow rw){
		// If the player's cell has the same x as the boss cell, the destination stays the boss's
		// own cell and the boss hops in place.
		Cell bossCell = rw.getNearestCell(transform.position);
		Cell plCell = pl.getCurrentCell();
		Cell destination = bossCell;
		if(plCell.transform.position.x<bossCell.transform.position.x){
			// Going bottom-left and then top-left lands on the next cell at the same height to the
			// left; the branch below mirrors this for the right.
			destination = bossCell.getNeightbour(CellDirection.BOTTOM_LEFT).getNeightbour(CellDirection.TOP_LEFT);
		}else if(plCell.transform.position.x>bossCell.transform.position.x){
			destination = bossCell.getNeightbour(CellDirection.BOTTOM_RIGHT).getNeightbour(CellDirection.TOP_RIGHT);		
		}
		
		// bossPlaceDelta's local offset puts the boss at its resting spot on the target cell.
		Vector3 posit = destination.transform.position+bossPlaceDelta.localPosition;
		
		LTDescr goT = goTo(posit, jumpTime);
		
		goT.setEase(LeanTweenType.easeInQuad); 
	}
	
}
