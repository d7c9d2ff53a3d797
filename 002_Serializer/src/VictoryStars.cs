/*
 * Plays a star particle burst when a scoring event reports a win. The stars are blue for player 1
 * and red for anyone else. It listens only while enabled.
 */
using UnityEngine;

public class VictoryStars : MonoBehaviour {
	ParticleSystem _particleSystem;
	public Material blueStarMat;
	public Material redStarMat;
	public Renderer _renderer;
	
	void Awake () {
		_particleSystem = GetComponent<ParticleSystem>();
		// This overwrites any renderer assigned in the inspector.
		_renderer = _particleSystem.GetComponent<Renderer>();
	}
	
	void OnEnable () {
		BaseScene.PlayerScored += Play;
	}
	
	void OnDisable () {
		BaseScene.PlayerScored -= Play;
	}

	private void Play(int player, int score, bool playerWon)
	{
		if (playerWon) {

			if (player == 1) {
				_renderer.material = blueStarMat;
			} else {
				_renderer.material = redStarMat;
			}
			_particleSystem.Play();
		}
	}
}
