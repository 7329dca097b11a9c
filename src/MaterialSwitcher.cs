using UnityEngine;

public class MaterialSwitcher : MonoBehaviour {

	protected Material grayScaleMaterial;
	protected Material[] colorMaterial;
	protected Color[] colors;

	protected Renderer rendererx;

	/// <summary>
	/// Must be called before setGrayScale, which does nothing until the renderer is set. Keeps the
	/// original materials and their _Color values so color can be restored.
	/// </summary>
	public void init (Material mat) {
		rendererx = GetComponent<Renderer> ();
		grayScaleMaterial = mat;
		colorMaterial = new Material[rendererx.materials.Length];
		colors = new Color[rendererx.materials.Length];
		for (int i = 0; i < rendererx.materials.Length; i++) {
			colorMaterial[i] = rendererx.materials[i];
			if(colorMaterial[i].HasProperty("_Color")){
				colors[i] = colorMaterial[i].color;
			} 
		}
	}
	
	public void setGrayScale(bool gray){
		if (rendererx == null) {
			return;
		}
		if(gray){
			var t = rendererx.material.mainTexture;
			Material ins = null;
			// A textured material is replaced by a copy of the grayscale material carrying the
			// same texture, scale and offset.
			if (t != null) {
				ins = Instantiate(grayScaleMaterial);
				ins.mainTexture = t;
				ins.mainTextureScale = rendererx.material.mainTextureScale;
				ins.mainTextureOffset = rendererx.material.mainTextureOffset;
				rendererx.materials[0] = ins;
				rendererx.material = ins;
			} else {
				// Without a texture, each material is copied with its color reduced to its
				// grayscale value.
				for (int i = 0; i < colorMaterial.Length; i++) {
					ins = Instantiate(colorMaterial[i]);
					if(ins.HasProperty("_Color")){
						float avg = ins.color.grayscale;
						ins.color = new Color(avg, avg, avg);
						rendererx.materials[i] = ins;
						rendererx.materials[i].color = ins.color;
					}
					if(i == 0){
						rendererx.material = ins;
					}
				}
			}
		} else {
			// Restores the saved materials and the colors recorded by init.
			rendererx.material = colorMaterial[0];
			for (int i = 0; i < rendererx.materials.Length; i++) {
				rendererx.materials[i] = colorMaterial[i];
				if(colorMaterial[i].HasProperty("_Color")){
					rendererx.materials[i].color = colors[i];
				}
			}
		}
	}


}
