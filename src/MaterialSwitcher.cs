/*
 * Switches a renderer between its original materials and gray versions of them. init must run
 * first: it records the renderer, the gray material, and each original material with its color.
 * setGrayScale does nothing until then, and it restores from those records.
 */
using UnityEngine;

public class MaterialSwitcher : MonoBehaviour {

	protected Material grayScaleMaterial;
	protected Material[] colorMaterial;
	protected Color[] colors;

	protected Renderer targetRenderer;

	public void init (Material mat) {
		targetRenderer = GetComponent<Renderer> ();
		grayScaleMaterial = mat;
		colorMaterial = new Material[targetRenderer.materials.Length];
		colors = new Color[targetRenderer.materials.Length];
		for (int i = 0; i < targetRenderer.materials.Length; i++) {
			colorMaterial[i] = targetRenderer.materials[i];
			if(colorMaterial[i].HasProperty("_Color")){
				// Colors are saved only for materials with a _Color property; restore never reads
				// the other entries.
				colors[i] = colorMaterial[i].color;
			} 
		}
	}
	
	public void setGrayScale(bool gray){
		if (targetRenderer == null) {
			return;
		}
		if(gray){
			var t = targetRenderer.material.mainTexture;
			Material ins = null;
			// If the first material has a texture, a copy of the gray material takes over with the
			// same texture, scale and offset.
			if (t != null) {
				ins = Instantiate(grayScaleMaterial);
				ins.mainTexture = t;
				ins.mainTextureScale = targetRenderer.material.mainTextureScale;
				ins.mainTextureOffset = targetRenderer.material.mainTextureOffset;
				targetRenderer.materials[0] = ins;
				targetRenderer.material = ins;
			} else {
				for (int i = 0; i < colorMaterial.Length; i++) {
					ins = Instantiate(colorMaterial[i]);
					if(ins.HasProperty("_Color")){
						// Each color becomes a gray whose three channels equal its grayscale
						// value, with alpha 1.
						float avg = ins.color.grayscale;
						ins.color = new Color(avg, avg, avg);
						targetRenderer.materials[i] = ins;
						targetRenderer.materials[i].color = ins.color;
					}
					if(i == 0){
						targetRenderer.material = ins;
					}
				}
			}
		} else {
			targetRenderer.material = colorMaterial[0];
			for (int i = 0; i < targetRenderer.materials.Length; i++) {
				targetRenderer.materials[i] = colorMaterial[i];
				if(colorMaterial[i].HasProperty("_Color")){
					targetRenderer.materials[i].color = colors[i];
				}
			}
		}
	}


}
