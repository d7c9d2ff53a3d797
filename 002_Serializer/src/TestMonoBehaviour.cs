/*
 * Test driver that queues Ball into the BallLauncher once and waits 2 seconds. After that, every
 * shootingFreq seconds, it starts sudden death aimed at Target's position when a target is set,
 * and queues a newly instantiated copy of Ball.
 */
using UnityEngine;
using System.Collections;

public class TestMonoBehaviour : MonoBehaviour
{

	public GameObject Ball;
	public GameObject BallLauncher;
	public GameObject Target;

	public float shootingFreq = 2.0f;

	// Use this for initialization
	void Start ()
	{
		if( Ball != null && BallLauncher != null )
		{
			// Shooting starts only when both Ball and BallLauncher are assigned; Target is
			// optional.
			StartCoroutine( ShootBall() );
		}
			
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	IEnumerator ShootBall()
	{
		BallLauncher.GetComponent<BallLauncher>().AddToLaunchQueue( Ball );
		// The first delay is fixed at 2 seconds whatever shootingFreq is set to.
		yield return new WaitForSeconds( 2.0f );

		while( true )
		{
			if( Target != null )
			{
					BallLauncher.GetComponent<BallLauncher>().SuddenDeathStart( Target.transform.position );
			}

			// launch ball with no target
			BallLauncher.GetComponent<BallLauncher>().AddToLaunchQueue( Instantiate(Ball) );

			yield return new WaitForSeconds( shootingFreq );
		}
		
	}
}
