/*
 * Displays one node of a progress tree and steps it through Locked, Unlockable, Unlocked and Done.
 * Two copies of the state are kept: status, the logical state, and uiState, the state last drawn
 * by SetUI. Advance moves status without redrawing unless forced, so a later NowUnlockable,
 * NowUnlocked or NowFinished call can spot the gap, play a QuareNex scaling animation and redraw.
 * Mission and reward nodes are tinted by separate routines.
 */
using Serializer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SportsNode : GameObjectNode
{
	public delegate void NodeAnimationDone ();
	[HeaderAttribute("SportsNode Settings")]

	// ID
	[SerializeField]
	int nodeID = -1;
	public Serializer.TreeNodeDataObject.NodeType NType { get {return nodeType;} }
	[SerializeField]
	private TreeNodeDataObject.NodeType nodeType;

	public int NodeID { get { return nodeID; } }

	public int NodeCost { get { return nodeCost; } }
	[SerializeField]
	int nodeCost = 2;

	[SerializeField]
	int dataId = -1;
	public GameObject ColorRing { get { return colorRing; } }

	public int DataId { get { return dataId; } }

    // Status
    [SerializeField]
	private TreeNodeDataObject.NodeStateEnum status;
	/// <summary>
	/// Setting this property redraws through SetUI and so syncs uiState; writing the status field
	/// directly, as Advance does, changes the logic without touching the visuals.
	/// </summary>
	public TreeNodeDataObject.NodeStateEnum Status {
		get { return status; }
		set  {
			status = value;
			SetUI(value);
		}
	}
	/// <summary>
	/// The state last passed to SetUI; the Now methods compare it with status to decide whether a
	/// transition is still waiting to be shown.
	/// </summary>
	private TreeNodeDataObject.NodeStateEnum uiState;

	[SerializeField]
	private Color nodeColor;

	[SerializeField]
	private Color nodeColorLocked;

	// variable state variables
	[SerializeField]
	private GameObject locked;
	public GameObject Locked { get { return locked; } }

	[SerializeField]
	private GameObject unlockable;

	public GameObject Unlockable { get { return unlockable; } }

	[SerializeField]
	private GameObject unlocked;

	public GameObject Unlocked { get { return unlocked; } }

	[SerializeField]
	private GameObject finished;

	public GameObject Finished { get { return finished; } }

	[SerializeField]
	private GameObject highlight;

	public GameObject Highlight { get { return highlight; } }

	[SerializeField]
	private GameObject colorRing;

	[SerializeField]
	private GameObject justUnlockedAnimationObject;

	[SerializeField]
	private GameObject justUnlockableAnimationObject;

	[SerializeField]
	private GameObject justFinishedAnimationObject;

	public GameObject JustFinishedAnimationObject { get { return justFinishedAnimationObject; } }

	public GameObject JustUnlockableAnimationObject { get { return justUnlockableAnimationObject;} }

	public GameObject JustUnlockedAnimationObject { get { return justUnlockedAnimationObject; } }

	[SerializeField]
	private AnimationCurve NowUnlockableAnimationCurve;
	[SerializeField]
	private AnimationCurve DidNotUnlockAnimationCurve;
	static DDAnimator.DDAnimationEvent UnlockAnimationDone;
	static DDAnimator.DDAnimationEvent UnLockableAnimationDone;
	static DDAnimator.DDAnimationEvent FinishedAnimationDone;



	[SerializeField]
	List<SportsNodeRequirement> requirements = new List<SportsNodeRequirement>();
	public List<SportsNodeRequirement> Requirements { get { return requirements; } }


	[SerializeField]
	List<SportsNodeReward> rewards = new List<SportsNodeReward>();
	public List<SportsNodeReward> Rewards { get { return rewards; } }

	/// <summary>
	/// Puts every child Image's canvas on sorting order 3 in the UI layer, then removes a child
	/// named DailyTrialLocation if there is one.
	/// </summary>
	void Start()
	{
		foreach( Image img in this.GetComponentsInChildren<Image>())
		{
			img.canvas.sortingOrder = 3;
			img.canvas.sortingLayerID = SortingLayer.NameToID("UI");
		}

		Transform t = transform.Find("DailyTrialLocation");
		if( t != null)
        {
			Destroy(t.gameObject);
		}
	}

	/// <summary>
	/// Hides the finished-reward effect, which is switched on only in NowFinished for reward nodes.
	/// </summary>
	private void OnDisable()
	{
		JustFinishedAnimationObject.SetActive(false);
	}

	/// <summary>
	/// Plays only for the Unlocked to Done transition; animDone is called on every animation
	/// callback, not just AnimationFinished.
	/// </summary>
	public void NowFinished( NodeAnimationDone animDone = null)
	{
		if (Status == TreeNodeDataObject.NodeStateEnum.Done && uiState == TreeNodeDataObject.NodeStateEnum.Unlocked)
		{
			QuareNex.SimpleTransformScaling(this.transform, 1.0f, NowUnlockableAnimationCurve, (type) => {
				if (type == DDAnimator.AnimationEventType.AnimationFinished)
				{
					Debug.Log("Animation Finished Yay!");
				}
				if (animDone != null)
				{
					animDone();
				}
			});
			// Redrawing sets uiState to Done, so a repeat call does nothing until the states
			// diverge again.
			this.SetUI(Status);
			if (nodeType == Serializer.TreeNodeDataObject.NodeType.RewardNode)
			{
				justFinishedAnimationObject.SetActive(true);
			}

		}
	}
    public void NowUnlocked()
    {
		if (Status == TreeNodeDataObject.NodeStateEnum.Unlocked && uiState == TreeNodeDataObject.NodeStateEnum.Unlockable)
		{
			QuareNex.SimpleTransformScaling(this.transform, 1.0f, NowUnlockableAnimationCurve, (type) => {
				if (type == DDAnimator.AnimationEventType.AnimationFinished)
				{
					Debug.Log("Animation Finished Yay!");
				}

			});
			this.SetUI(Status);

		}
	}
	public void NowUnlockable()
	{
		// The grow curve plays only for Locked to Unlockable; any other pair, such as a node
		// already drawn as Unlockable, plays DidNotUnlockAnimationCurve and leaves the UI as it
		// is.
		if (Status == TreeNodeDataObject.NodeStateEnum.Unlockable && uiState == TreeNodeDataObject.NodeStateEnum.Locked)
		{
			QuareNex.SimpleTransformScaling(this.transform, 1.0f, NowUnlockableAnimationCurve, (type) => {
				if (type == DDAnimator.AnimationEventType.AnimationFinished)
				{
					Debug.Log("Animation Finished Yay!");
				}

			});
			this.SetUI(Status);
		}
		else
        {
			QuareNex.SimpleTransformScaling(this.transform, 1.0f, DidNotUnlockAnimationCurve, (type) => {
				if (type == DDAnimator.AnimationEventType.AnimationFinished)
				{
					Debug.Log("Animation Finished Yay!");
				}

			});
		}
		// For reward nodes, whichever branch ran above, status becomes Unlocked through the
		// property, which redraws at once, and NowUnlocked is then called.
		if( this.nodeType == TreeNodeDataObject.NodeType.RewardNode)
        {
			if(this.nodeType == TreeNodeDataObject.NodeType.RewardNode)
            {
				Status = TreeNodeDataObject.NodeStateEnum.Unlocked;
            }
			this.NowUnlocked();
		}
	}

	/// <summary>
	/// All four state objects are turned off first so that exactly one is re-enabled by the color
	/// routine; MissionNode uses SetupColors and every other node type uses SetupColorsReward.
	/// </summary>
	private void SetUI(TreeNodeDataObject.NodeStateEnum givenStatus)
	{
		Locked.SetActive(false);
		Unlocked.SetActive(false);
		Finished.SetActive(false);
		Unlockable.SetActive(false);
		if (nodeType == TreeNodeDataObject.NodeType.MissionNode)
        {
			SetupColors(givenStatus);
		}
        else
        {
			SetupColorsReward(givenStatus);
		}
		
		uiState = givenStatus;
	}

	/// <summary>
	/// Any state other than Done, Unlocked or Unlockable falls to the last branch and is drawn as
	/// Locked with nodeColorLocked.
	/// </summary>
	private void SetupColors(TreeNodeDataObject.NodeStateEnum givenStatus)
	{
		if (givenStatus == TreeNodeDataObject.NodeStateEnum.Done)
		{
			Finished.SetActive(true);
			Finished.GetComponent<Image>().color = this.nodeColor;
			this.colorRing.GetComponent<Image>().color = this.nodeColor;
		}
		else if (givenStatus == TreeNodeDataObject.NodeStateEnum.Unlocked)
		{
			Unlocked.SetActive(true);
			Unlocked.GetComponent<Image>().color = this.nodeColor;
			this.colorRing.GetComponent<Image>().color = this.nodeColor;

		}
		else if (givenStatus == TreeNodeDataObject.NodeStateEnum.Unlockable)
		{
			Unlockable.SetActive(true);
			Unlockable.GetComponent<Image>().color = this.nodeColor;
			this.colorRing.GetComponent<Image>().color = this.nodeColor;

		}
		else
		{
			Locked.SetActive(true);
			locked.GetComponent<Image>().color = this.nodeColorLocked;
			this.colorRing.GetComponent<Image>().color = this.nodeColorLocked;
		}
	}

	/// <summary>
	/// Tints the second child of the state object and the ring's first child; in the locked case
	/// that ring child is hidden, which is why it is re-enabled first.
	/// </summary>
	private void SetupColorsReward(TreeNodeDataObject.NodeStateEnum givenStatus)
	{
		colorRing.transform.GetChild(0).gameObject.SetActive(true);
		if (givenStatus == TreeNodeDataObject.NodeStateEnum.Done)
		{
			Finished.SetActive(true);
			Finished.transform.GetChild(1).GetComponent<Image>().color = this.nodeColor;
			colorRing.transform.GetChild(0).GetComponent<Image>().color = this.nodeColor;
		}
		else if (givenStatus == TreeNodeDataObject.NodeStateEnum.Unlocked)
		{
			Unlocked.SetActive(true);
			Unlocked.transform.GetChild(1).GetComponent<Image>().color = this.nodeColor;
			colorRing.transform.GetChild(0).GetComponent<Image>().color = this.nodeColor;

		}
		else if (givenStatus == TreeNodeDataObject.NodeStateEnum.Unlockable)
		{
			Unlockable.SetActive(true);
			Unlockable.transform.GetChild(1).GetComponent<Image>().color = this.nodeColor;
			colorRing.transform.GetChild(0).GetComponent<Image>().color = this.nodeColor;
		}
		else
		{
			Locked.SetActive(true);
			locked.transform.GetChild(1).GetComponent<Image>().color = this.nodeColorLocked;
			colorRing.transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Moves status at most one step per call: Unlocked to Done, Unlockable to Unlocked, and Locked
	/// to Unlockable when any previous node is Done or force is set. Done never changes, and
	/// because the checks run in this order a newly assigned state is not matched again.
	/// </summary>
	public void Advance(bool force = false)
	{
		if( status == TreeNodeDataObject.NodeStateEnum.Done)
        {
			return;
        }
		if (status == TreeNodeDataObject.NodeStateEnum.Unlocked)
		{
			status = TreeNodeDataObject.NodeStateEnum.Done;
		}
		if (status == TreeNodeDataObject.NodeStateEnum.Unlockable)
		{
			status = TreeNodeDataObject.NodeStateEnum.Unlocked;
		}
		if (status == TreeNodeDataObject.NodeStateEnum.Locked)
		{
			// check if previous node is done
			bool bCanUnlock = true;
			// With empty PreviousNodes bCanUnlock stays true, so a Locked node without
			// predecessors moves only when forced.
			foreach (SportsNode node in PreviousNodes)
			{
				if (node.status == TreeNodeDataObject.NodeStateEnum.Done)
				{
					bCanUnlock = false;
					break;
				}
			}

			if (!bCanUnlock || force)
			{
				status = TreeNodeDataObject.NodeStateEnum.Unlockable;
			}
		}
        // Forced calls go through the property so the UI redraws at once; unforced calls leave
        // uiState behind for the Now methods to animate.
        if (force)
        {
			Status = status;
        }
	}

	public void SetHighlight(bool onOff)
	{
	}

	public void SetColor(Color col)
	{
		nodeColor = col;
	}

	/// <summary>
	/// Plays the rejection curve with 0.5 as the second argument, where the Now methods pass 1.0,
	/// and with no callback.
	/// </summary>
	public void SelectNotAllowed()
    {
		QuareNex.SimpleTransformScaling(this.transform, 0.5f, DidNotUnlockAnimationCurve, null);
    }
}
