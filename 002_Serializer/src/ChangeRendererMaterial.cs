/*
 * Applies the configured sorting layer and order to the renderer at Start. When the x scale is
 * negative, it also swaps the material for a Red version named after the current Blue one and
 * loaded from Resources.
 */
using UnityEngine;

public class ChangeRendererMaterial : MonoBehaviour {

    public string sortingLayerName = "ArenaObjects";
    public int sortingOrder = 3;
	// Use this for initialization
	void Start ()
	{
        Renderer renderer = GetComponent<Renderer>();
        renderer.sortingLayerName = sortingLayerName;
        renderer.sortingOrder = sortingOrder;
        if (transform.localScale.x < 0.0f)
        {
            string nameOfMaterial = renderer.material.name;

            // e.g. "XBlue (Instance)" becomes "XRed", which is loaded from the Resources path
            // "Materials/XRed".
            nameOfMaterial = nameOfMaterial.Replace("Blue", "Red");
            nameOfMaterial = nameOfMaterial.Replace(" (Instance)", string.Empty);

            Material materialChange =
                Resources.Load<Material>("Materials/" + nameOfMaterial);

            renderer.material = materialChange;
        }
    }
}
