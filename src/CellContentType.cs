// Kind of content a terrain cell gets; picks the CellContentFactory in CellProducer.
public enum CellContentType {
	EMPTY, GROUND, GOLD, ENERGY, STONE, DEATH, SPIDER_NET, DYNAMITE, ENEMY, TREASURE, CHECKPOINT, BOSS_EMPTY, BOSS_TOP
}
