/*
 * Builds a stacked depth look. Five clones of the first child are parented here, darkened by fixed
 * tints and sorted further back. Each frame they are placed 1 to 5 units above this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotorDromeSpriteEffect : MonoBehaviour 
{
	public float depthDim = 0.1f;
	const int _layers = 5;
	
	Transform _transform;

	List<Transform> layerParents;

	void Awake()
	{
		_transform = GetComponent<Transform>();
	}

	void Start () 
	{
		layerParents = new List<Transform>(_layers);

		GameObject parentClone = _transform.GetChild(0).gameObject;
		float[] values = new float[]{0.9f, 0.6f, 0.5f, 0.4f, 0.3f};

		for(int i = 0; i < _layers; i++)
		{
			GameObject clone = (GameObject)Instantiate(parentClone, _transform.position + new Vector3(0.0f,1,0), _transform.rotation);
			clone.transform.parent = _transform;
			layerParents.Add(clone.transform);

			SpriteRenderer[] sprites = clone.GetComponentsInChildren<SpriteRenderer>();
			for (int j = 0; j < sprites.Length; j++) 
			{
				// Clone i sorts at -i and is tinted by values[i], so clone 0 is brightest at 0.9
				// and clone 4 darkest at 0.3.
				sprites[j].sortingOrder = (-1 * i);
				sprites[j].color = new Color(values[i],values[i],values[i], 1);
			}
		}
	}
	
	void Update () 
	{
		for(int i = 0; i < layerParents.Count; i++)
		{
			layerParents[i].position = _transform.position + new Vector3(0.0f,1 + i,0);
		}
	}
}
