/*
 * Builds a layered depth effect for a sprite group once, at Start. It creates five sibling objects
 * holding grey-tinted copies of every sprite-rendering child. The copies are offset 0 to 4 units
 * upward and sorted further behind at each step, plus an optional black layer one unit below. Each
 * layer gets its own RotationMovement at the original's speed, so the copies turn along with it.
 */
using UnityEngine;

public class SpriteEffect3D : MonoBehaviour {

	public float depthDim = 0.1f;
    public bool useGreenInline = true;
	
	// Use this for initialization
	void Start () {
		CreateLayers();
	}

	void CreateLayers(){
		Transform mySprite = GetComponent<Transform>();

		int children = mySprite.childCount;
		RotationMovement rotationMovement = GetComponent<RotationMovement>();

        // The parent's speed is copied first, so the layers created below inherit the synced
        // value. A RotationMovement must be present on this object.
        if(rotationMovement.parentMovement != null)
            rotationMovement.speed = rotationMovement.parentMovement.speed;

        // Layer i gets grey colors[i], sorting order -1-i and offset i. For example, i=2 gives
        // grey 0.5, order -2, and 2 units up.
        float[] colors = { 0.9f, 0.6f, 0.5f, 0.4f, 0.3f };
        for (int i = 0; i < 5; ++i)
        {
            CreateChild(-1 - i, new Color(colors[i], colors[i], colors[i]), i * 1f);
        }

        if(useGreenInline)
            CreateChild(-6, Color.black, -1f);
    }

    void CreateChild(int sortingOrder, Color color, float yOffset)
    {
        Transform mySprite = GetComponent<Transform>();

        int children = mySprite.childCount;
        RotationMovement rotationMovement = GetComponent<RotationMovement>();

        // The layer root is a sibling rather than a child, so later calls do not copy earlier
        // layers.
        GameObject myParent = new GameObject();
        myParent.transform.parent = transform.parent;
        myParent.transform.position = new Vector3(mySprite.position.x, mySprite.position.y + yOffset, mySprite.position.z);
        myParent.transform.rotation = transform.rotation;
        RotationMovement newMovement = myParent.AddComponent<RotationMovement>();
        newMovement.speed = rotationMovement.speed;

        for (int i = 0; i < children; ++i)
        {
            Transform child = mySprite.GetChild(i);
            SpriteRenderer childRenderer = child.GetComponent<SpriteRenderer>();

            if (childRenderer == null)
                continue;

            // The original child moves to the Arena layer too, so its order is compared against
            // the copies' negative orders.
            childRenderer.sortingLayerName = "Arena";

            GameObject go = new GameObject();
            go.transform.position = new Vector3(child.position.x, child.position.y + yOffset, child.position.z);
            go.transform.rotation = myParent.transform.rotation;
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = childRenderer.sprite;
            renderer.color = color;
            renderer.sortingLayerName = "Arena";
            renderer.sortingOrder = sortingOrder;

            // The parent is assigned after the world position is set, and the world position is
            // kept.
            go.transform.parent = myParent.transform;
        }
    }

}
