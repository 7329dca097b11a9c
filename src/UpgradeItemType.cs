// The default 0 is no item (CellContent.pickaxeType, Player.getPickAxeType).
public enum UpgradeItemType
{
	NONE,
	MASK_LAVA_EXPLOSION,
	HELM_STONE,
	PICK_SPIDER
}
