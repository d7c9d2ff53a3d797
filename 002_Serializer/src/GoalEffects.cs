/*
 * Moves two effect objects up and down by the same offset for a limited time. StartEffect records
 * their base positions, resets the countdown and starts GoalEffect. GoalEffect shows both, bounces
 * currentY between MinY and MaxY each frame, and hides them when the timer passes zero or
 * UseEffect is false.
 */
using UnityEngine;
using System.Collections;

public partial class GoalEffects : MonoBehaviour {
	private Vector3 position1, position2;

	public GameObject Effect1;
	public GameObject Effect2;

	public float Speed=2;
	public float MaxY=7;
	public float MinY=1;
	private float currentSpeed;

	private float currentY;
	private bool goingUp=true;
	private float timer;
	public bool UseEffect=true;

	// Use this for initialization
	void Start () {
		Effect1.SetActive(false);
		Effect2.SetActive(false);

		StartEffect(2);
	}
	
	public void StartEffect(float time)
	{
		timer=time;
		currentSpeed=Speed;
		position1=Effect1.transform.position;
		position2=Effect2.transform.position;
		StartCoroutine(GoalEffect());
	}

	public void SetSpeedTo(float speed)
	{
		Speed = speed;
		StartCoroutine(ChangeSpeed());
	}

	/// <summary>
	/// Steps currentSpeed by 1 per frame toward Speed and snaps to Speed when a step would pass it,
	/// so going from 2 to 4.5 gives 3, 4, 4.5.
	/// </summary>
	IEnumerator ChangeSpeed()
	{
		while(currentSpeed != Speed)
		{
			if(currentSpeed<Speed)
			{
				currentSpeed++;
				if(currentSpeed > Speed)
				{
					currentSpeed = Speed;
				}
			}
			else
			{
				currentSpeed--;
				if(currentSpeed < Speed)
				{
					currentSpeed = Speed;
				}
			}
			yield return null;
		}
	}

	IEnumerator GoalEffect()
	{
		
		Effect1.SetActive(true);
		Effect2.SetActive(true);
		while(UseEffect)
		{
			if(goingUp)
			{
				// The offset moves by currentSpeed per frame, not per second, and is clamped at
				// the limit before reversing; with MinY 1, MaxY 7 and speed 2 from 0 it goes 2, 4,
				// 6, 7, 5, 3, 1, 3.
				currentY+=currentSpeed;
				if(currentY >= MaxY)
				{
					goingUp=false;
					currentY=MaxY;
				}
			}
			else
			{
				currentY-=currentSpeed;
				if(currentY <= MinY)
				{
					goingUp=true;
					currentY = MinY;
				}
			}
			Effect1.transform.position = position1 + new Vector3(0.0f,currentY,0);
			Effect2.transform.position = position2 + new Vector3(0.0f,currentY,0);

			timer-=Time.deltaTime;
			if(timer<0.0f)
			{
				break;
			}
			yield return null;
		}

		Effect1.SetActive(false);
		Effect2.SetActive(false);
	}
	
}
