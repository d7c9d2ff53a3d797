using UnityEngine;

/// <summary>
/// One part of a tutorial, found under its Tutorial object: the tutorial sets it up, starts it and
/// releases it, and is told each time the part becomes completed or not.
/// </summary>
public class TutorialComponent : MonoBehaviour
{
	private bool _isCompleted;

	/// <summary>The part's number within its tutorial, given by the tutorial's setup.</summary>
	public int ID { get; set; }

	public bool IsCompleted
	{
		get { return _isCompleted; }
		protected set
		{
			_isCompleted = value;
			GetComponentInParent<Tutorial>().UpdateTutorialComponentStatus(ID, value);
		}
	}

	public virtual void SetupTutorialComponent()
	{
	}

	public virtual void StartTutorialComponent()
	{
	}

	public virtual void ReleaseTutorialComponent()
	{
	}
}
