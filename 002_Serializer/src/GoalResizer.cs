/*
 * Resizes a goal by laying out the children of the object's first child by name: sensor colliders,
 * top, middle and hockey parts are moved or scaled to match a height. StartResizer launches the
 * Resizer coroutine, which moves CurrentSize toward NewSize by step once per frame and applies the
 * layout as it goes; ResizeGoal applies a layout once. With ContinuousResize set, the coroutine
 * keeps running after reaching NewSize, so later changes to NewSize are followed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GoalResizer : MonoBehaviour
{
    private Vector3 position;
    private Vector2 vsize;
	public float CurrentSize;
	public float NewSize;
	public bool ContinuousResize;

	private float step = 1f;
	private GameObject goal = null;
	private GameObject child = null;
	private int _height_up = 33;
	private int _height_down = 33;
	private bool resize = true;
	private Coroutine resizer = null;

	/// <summary>
	/// Any running Resizer is stopped first so only one coroutine steps CurrentSize at a time;
	/// resize is set back to true so a loop that has ended can run again.
	/// </summary>
	public void StartResizer( float size, float stepSize )
	{
		step = stepSize;
		NewSize = size;
		resize = true;
		if ( resizer != null )
		{
			StopCoroutine( resizer );
		}
		resizer = StartCoroutine( Resizer() );
	}

	public void ResizeGoal( float size = 0f )
	{
		// Passing 0 lays out CurrentSize instead of a zero height.
		if( size == 0f )
		{
			size = CurrentSize;
		}

		// Only direct children of the first child are laid out; children with other names are left
		// as they are.
		goal = this.transform.GetChild (0).gameObject;

		for ( int i = 0; i < goal.transform.childCount; i++ )
		{
			child = goal.transform.GetChild ( i ).gameObject;

			// The actual goal sensors
			if ( child.name == "Goal1" || child.name == "Goal2" )
			{
				position = child.transform.localPosition;
				// Sensors sit at half height and their collider reaches 33 above and below the
				// goal, e.g. size 20 gives y 10 and collider height 86.
				position.y = size / 2;
				child.transform.localPosition = position;

				vsize = child.GetComponent<BoxCollider2D> ().size;
				vsize.y = size + _height_down + _height_up;
				child.GetComponent<BoxCollider2D> ().size = vsize;
			}
			else if ( child.name == "Top" )
			{
				position = child.transform.localPosition;
				position.y = size;
				child.transform.localPosition = position;
			}
			else if ( child.name == "Middle" )
			{
				position = child.transform.localScale;
				position.y = size + 1f;
				child.transform.localScale = position;
			}
			else if( child.name == "HockeyTop" )
			{
				position = child.transform.localPosition;
				position.y = size - 6f;
				child.transform.localPosition = position;
			}
			else if( child.name == "HockeyMiddle" )
			{
				position = child.transform.localScale;
				position.y = size + 1f;
				child.transform.localScale = position;

				position = child.transform.localPosition;
				// The cast truncates half the size before subtracting 6, e.g. size 25 gives 12 - 6
				// = 6.
				position.y = ( int )( size / 2f ) - 6;
				child.transform.localPosition = position;
			}
		}
	}

	/// <summary>
	/// Each pass lays out the children for the current size first and only then steps toward
	/// NewSize, so the layout lags one step behind the value until NewSize is reached.
	/// </summary>
	IEnumerator Resizer()
	{
		while ( resize )
		{
			if ( CurrentSize != NewSize )
			{
				goal = this.transform.GetChild (0).gameObject;

				for ( int i = 0; i < goal.transform.childCount; i++ )
				{
					child = goal.transform.GetChild ( i ).gameObject;

					// The actual goal sensors
					if ( child.name == "Goal1" || child.name == "Goal2" )
					{
						position = child.transform.localPosition;
						position.y = CurrentSize / 2;
						child.transform.localPosition = position;

						vsize = child.GetComponent<BoxCollider2D> ().size;
						vsize.y = CurrentSize + _height_down + _height_up;
						child.GetComponent<BoxCollider2D> ().size = vsize;
					}
					else if ( child.name == "Top" )
					{
						position = child.transform.localPosition;
						position.y = CurrentSize;
						child.transform.localPosition = position;
					}
					else if ( child.name == "Middle" )
					{
						position = child.transform.localScale;
						position.y = CurrentSize + 1f;
						child.transform.localScale = position;
					}
					else if( child.name == "HockeyTop" )
					{
						position = child.transform.localPosition;
						position.y = CurrentSize - 6f;
						child.transform.localPosition = position;
					}
					else if( child.name == "HockeyMiddle" )
					{
						position = child.transform.localScale;
						position.y = CurrentSize + 1f;
						child.transform.localScale = position;

						position = child.transform.localPosition;
						position.y = ( int )( CurrentSize / 2f ) - 6;
						child.transform.localPosition = position;
					}
				}

				// Overshoot is clamped, e.g. from 18 toward 20 with step 3 CurrentSize becomes 20,
				// not 21.
				if ( CurrentSize < NewSize )
				{
					CurrentSize += step;
									
					if ( CurrentSize > NewSize )
					{
						CurrentSize = NewSize;
					}
				}
				else
				{
					CurrentSize -= step;
					if ( CurrentSize < NewSize )
					{
						CurrentSize = NewSize;
					}
				}

				// The layout above used the value from before this step, so the final size is laid
				// out here at once.
				if ( CurrentSize == NewSize )
				{
					ResizeGoal( CurrentSize );
				}

				yield return null;
			}
			else
			{
				// Without ContinuousResize the loop ends once the sizes match; with it the
				// coroutine checks every frame for a new NewSize.
				if (! ContinuousResize)
				{
					resize = false;
				}

				yield return null;
			}
		}
	}
}
