// Stands in for EZ GUI's SpriteRoot and PackedSprite: a sprite's colour and size, kept as state (no drawing).
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width = 1f, height = 1f;
	[SerializeField] Color color = Color.white;

	public Color Color { get { return color; } set { SetColor(value); } }

	public virtual void SetColor(Color c) { color = c; }

	public void SetSize(float w, float h) { width = w; height = h; }
}

public class PackedSprite : SpriteRoot
{
}
