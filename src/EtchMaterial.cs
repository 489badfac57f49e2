/*
 * Gives this renderer its own copy of the material and its main texture, so that drawing on the
 * texture stays local. Refresh swaps in a fresh copy of the original texture, and OnDestroy frees
 * both copies.
 */
using UnityEngine;

public class EtchMaterial : MonoBehaviour {
	public Material mainMaterial;
	Texture mainTexture;
	Texture instanceTexture;
	void Start() {

		if( mainMaterial != null ) {
			mainMaterial = new Material( mainMaterial );
			GetComponent<Renderer>().material = mainMaterial;
		} else {
			mainMaterial = GetComponent<Renderer>().material;
		}

		mainTexture = mainMaterial.mainTexture;
		// Needs a main texture on the material, because Instantiate copies it.
		instanceTexture = Instantiate( mainTexture );
		mainMaterial.SetTexture( "_MainTex", instanceTexture );
	}

	void OnDestroy() {
		DestroyImmediate( mainMaterial );
		Destroy( instanceTexture );
	}

	public void Refresh() {
		Destroy( instanceTexture );
		instanceTexture = Instantiate( mainTexture );
		mainMaterial.SetTexture( "_MainTex", instanceTexture );
	}
}
