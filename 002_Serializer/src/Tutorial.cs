/*
 * Base tutorial component. On enable it announces itself through the static OnTutorialAvailable
 * event if its test group matches GameManager's, and otherwise destroys its GameObject.
 * SetupTutorial numbers and counts the child TutorialComponents, LaunchTutorial starts them, and
 * they report back through UpdateTutorialComponentStatus. When the completed ids reach the count,
 * the children are released and OnTutorialCompleted is raised.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    #region Delegates

    public delegate void DoOnTutorialEvent(Tutorial tutorial);

    #endregion

    #region Public Static Events

    /// <summary>
    /// Each static event starts with an empty delegate, so raising it works even with no
    /// subscribers.
    /// </summary>
    public static event DoOnTutorialEvent OnTutorialAvailable = delegate { };
    public static event DoOnTutorialEvent OnTutorialUnavailable = delegate { };
    public static event DoOnTutorialEvent OnTutorialDestroyed = delegate { };
    public static event DoOnTutorialEvent OnTutorialCompleted = delegate { };

    #endregion

    #region Public Properties

    public TutorialGroup TutorialGroup
    {
        get { return _tutorialGroup; }
    }

    public int TutorialStep
    {
        get { return _stepNumber; }
    }

	public string TriggeringEvent
	{
		get { return _triggeringEvent; }
	}

    public string TutorialName
    {
        get { return _tutorialName; }
    }

    #endregion

    #region Serialized Private Fields

    [SerializeField]
    private TutorialGroup _tutorialGroup;

    [SerializeField]
    private int _stepNumber;

	[SerializeField]
	private TestGroup _testGroup;
    
	[SerializeField]
    protected string _triggeringEvent = string.Empty;

    [SerializeField]
    protected string _tutorialName = string.Empty;

    #endregion

    #region Private Fields

    private HashSet<int> _completedRequirements = new HashSet<int>();
    private int _requirementsCount;

    #endregion

    #region Monobehaviour Functions

    protected virtual void OnEnable()
    {
        // A missing name falls back to the GameObject's name, while a missing trigger is only
        // logged.
        if (_tutorialName == null || _tutorialName.Length <= 0)
        {
            _tutorialName = gameObject.name;
            Debug.LogError("ERROR! Tutorial has no name! Setting game object's name " + gameObject.name + " for the tutorial");
        }

        if (_triggeringEvent == null || _triggeringEvent.Length <= 0)
        {
            Debug.LogError("ERROR! Triggering event not set for the tutorial!");
        }

		// TestGroup.ALL on either side matches any group.
		if (_testGroup == TestGroup.ALL || SingletonBase<GameManager>.Instance.TestGroup == TestGroup.ALL ||
            SingletonBase<GameManager>.Instance.TestGroup == _testGroup)
        {
            OnTutorialAvailable(this);
        }
        else
        {
            // Unity's Destroy still runs OnDisable, so OnTutorialUnavailable is raised for a
            // tutorial that never raised OnTutorialAvailable.
            Destroy(gameObject);
        }
    }

    protected virtual void OnDisable()
    {
        OnTutorialUnavailable(this);
    }

    protected virtual void Start()
    {}

    #endregion

    #region Public Methods

    public virtual void ShowTutorial()
    {
        SetupTutorial();
        LaunchTutorial();
    }

    /// <summary>
    /// Ids are positions in GetComponentsInChildren order; three children get 0, 1 and 2, and
    /// completion then needs all three ids. Run this before any component reports in, because until
    /// then _requirementsCount is 0.
    /// </summary>
    public virtual void SetupTutorial()
    {
        TutorialComponent[] requirements = GetComponentsInChildren<TutorialComponent>();

        _requirementsCount = requirements.Length;

        for (int i = 0; i < requirements.Length; ++i)
        {
            requirements[i].ID = i;
            requirements[i].SetupTutorialComponent();
        }
    }

    public virtual void LaunchTutorial()
    {
        TutorialComponent[] requirements = GetComponentsInChildren<TutorialComponent>();

        for (int i = 0; i < requirements.Length; ++i)
        {
            requirements[i].StartTutorialComponent();
        }
    }

    public virtual void ReleaseTutorial()
    {
        TutorialComponent[] requirements = GetComponentsInChildren<TutorialComponent>();

        for (int i = 0; i < requirements.Length; ++i)
        {
            requirements[i].ReleaseTutorialComponent();
        }
    }

    public virtual bool IsTutorialRequirementCompleted()
    {
        return true;
    }

    /// <summary>
    /// The HashSet ignores repeated reports of the same id, and a false report removes the id
    /// again. Because the set is never cleared, each completed report after the count is reached
    /// releases the tutorial and raises the event again.
    /// </summary>
    public void UpdateTutorialComponentStatus(int id, bool isCompleted)
    {
        if (isCompleted)
        {
            _completedRequirements.Add(id);

            if (_completedRequirements.Count >= _requirementsCount)
            {
                ReleaseTutorial();
                OnTutorialCompleted(this);
            }
        }
        else{
            _completedRequirements.Remove(id);
        }
    }

    /// <summary>
    /// Skips the requirement count and completes the tutorial at once.
    /// </summary>
    public void CompleteTutorial()
    {
        ReleaseTutorial();
        OnTutorialCompleted(this);
    }

    /// <summary>
    /// Only raises the event and leaves the GameObject in place; subscribers decide what happens
    /// next.
    /// </summary>
    public void DestroyTutorial()
    {
        OnTutorialDestroyed(this);
    }

    #endregion
}
