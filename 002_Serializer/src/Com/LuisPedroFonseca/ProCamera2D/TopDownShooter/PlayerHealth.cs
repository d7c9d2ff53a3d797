using System.Collections;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter {

	// Project specific PlayerHealth script
	// This will normally be provided by the game developer

	public class PlayerHealth : MonoBehaviour {

        public int Health = 100;
        private Renderer[] _renderers;
        private Color _originalColor;

		// Get a reference to the sprite renderer
		void Awake() {
			_renderers = GetComponentsInChildren<Renderer>();
		    // Every renderer gets the first renderer's color back after a hit. With no child
		    // renderers, this index throws.
		    _originalColor = _renderers[0].material.color;
		}

		// Do damage
		void Hit( int damage ) {
			Health -= damage;
            StartCoroutine(HitAnim());

            if ( Health <= 0 ) {
			}
		}

	    private IEnumerator HitAnim()
	    {
            ProCamera2DShake.Instance.Shake("PlayerHit");
	        for (var index = 0; index < _renderers.Length; index++)
	        {
	            var ren = _renderers[index];
	            ren.material.color = Color.white;
	        }

	        // Each hit flashes all renderers white for 0.05 seconds before restoring them.
	        yield return  new WaitForSeconds(0.05f);

	        for (var index = 0; index < _renderers.Length; index++)
	        {
	            var ren = _renderers[index];
	            ren.material.color = _originalColor;
	        }
	    }
	}
}
