/*
 * Caches the SpriteRenderer of each direct child once in Start, then sets one alpha on all of them
 * and remembers the last value so GetOpacity can report it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChildOpacity : MonoBehaviour 
{
	private List<SpriteRenderer> _childRenderers = new List<SpriteRenderer>();
	private float _opacity = 1.0f; 
	
	private void Start ()
    {
		// Only immediate children are visited; grandchildren, and children added after Start, are
		// not tracked.
		foreach (Transform child in transform)
        {
			SpriteRenderer childRenderer = child.GetComponent<SpriteRenderer>();
            
			if (childRenderer != null)
            {
				_childRenderers.Add(childRenderer);
			}
		}
		_opacity = 1.0f;
	}
	
	public void SetOpacity(float newOpacity)
    {
        for (int i = 0; i < _childRenderers.Count; i++)
        {
            SpriteRenderer renderer = _childRenderers[i];

            Color currentColor = renderer.color;
            currentColor.a = newOpacity;
            _childRenderers[i].color = currentColor;
        }
		_opacity = newOpacity;
	}
	
	public float GetOpacity()
    {
		return _opacity;
	}

}
