// Stands in for EZ GUI's EZScreenPlacement: the objects already sit where the scene put them, so placing is a no-op.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public void PositionOnScreen() { }
}
