// Stands in for EZ GUI's SpriteText: the label's string, colour, character size and font, kept as state.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public float characterSize = 1f;
	[SerializeField] string text = "";
	[SerializeField] Color color = Color.white;
	[SerializeField] TextAsset font;
	[SerializeField] Material fontMaterial;

	public string Text { get { return text; } set { text = value ?? ""; } }

	public void SetColor(Color c) { color = c; }

	// monospace: each character is half the character size wide
	public float GetWidth(string s) { return s == null ? 0f : s.Length * characterSize * 0.5f; }

	public void SetCharacterSize(float s) { characterSize = s; }

	public void SetFont(TextAsset fontDef, Material fontMat) { font = fontDef; fontMaterial = fontMat; }
}
