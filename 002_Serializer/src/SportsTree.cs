using System.Collections;
using System.Collections.Generic;
using Serializer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mission tree of one sport or event (a prefab NewProgressionMenu instantiates). Its nodes
/// go Locked, Unlockable (paid for with tickets), Unlocked (playable) and Done; the state of each
/// node is kept in PlayerData.SportsTreeNodes under the tree's name (GameManager.activeTree).
/// Finishing a mission node pays its rewards and makes the nodes after it unlockable.
/// </summary>
public class SportsTree : MonoBehaviour
{
	[SerializeField]
	private Utils.SportsType sType;
	[SerializeField]
	private Utils.SpecialEventType eType;
	[SerializeField]
	private SportsNode root;
	/// <summary>Seconds a move of the view to a node takes.</summary>
	[SerializeField]
	private float moveTime = 0.4f;

	public Utils.SportsType SType { get { return sType; } }
	public Utils.SpecialEventType EType { get { return eType; } }
	public SportsNode Root { get { return root; } }

	#region Scene references (set by NewProgressionMenu)
	public Button BackgroundButton;
	public GameObject MissionPopup;
	public GameObject MissionTooltip;
	public GameObject PlayButton;
	public GameObject UnlockButton;
	public Text UnlockCost;
	public Transform NodeZoomLocation;
	public ScrollRect ScrollRect;
	public GameObject NextMissionButton;
	#endregion

	/// <summary>The car selection popup opened from this tree, if one is open.</summary>
	public PopupBase Carselectionpopup;

	/// <summary>True while the view moves to a node; the menu ignores Back meanwhile.</summary>
	public bool MovingToSomewhere { get; private set; }

	private SportsNode _selectedNode;
	private ProgressionBackground _background;
	private Vector3 _contentShownAt;
	private bool _loaded;
	private SportsNode _justFinished;
	private List<SportsNode> _justOpened = new List<SportsNode>();

	/// <summary>
	/// Gives every node below the given one its previous nodes (the nodes list only the next ones).
	/// </summary>
	public void InitPrevNodes(SportsNode node)
	{
		foreach (GameObjectNode next in node.NextNodes)
		{
			if (!next.PreviousNodes.Contains(node))
			{
				next.PreviousNodes.Add(node);
			}
			InitPrevNodes((SportsNode)next);
		}
	}

	/// <summary>
	/// Resolves the mission the player has just played: when it is this tree's and every end
	/// condition was met, its node is done, pays its rewards and opens the nodes after it. The
	/// played mission is then cleared, so it is resolved once.
	/// </summary>
	public void TryToFinishMission(Mission mission)
	{
		if (mission == null)
		{
			return;
		}
		GameManager.Instance.missionThatWasPlayed = null;

		EnsureLoaded();
		SportsNode node = FindMissionNode(mission.id);
		if (node == null || node.Status != TreeNodeDataObject.NodeStateEnum.Unlocked || !mission.IsCompleted())
		{
			return;
		}

		// Only the states change here; Show draws the changes with their animations.
		node.Advance();
		GiveRewards(node);
		_justFinished = node;
		foreach (GameObjectNode next in node.NextNodes)
		{
			SportsNode nextNode = (SportsNode)next;
			if (nextNode.Status == TreeNodeDataObject.NodeStateEnum.Locked)
			{
				nextNode.Advance();
				_justOpened.Add(nextNode);
			}
		}
		SaveNodeStates();
	}

	/// <summary>
	/// Shows the tree: every node drawn in its state (and animated into a state it has just
	/// reached), the popups closed and the view on the node to play next.
	/// </summary>
	public void Show(ProgressionBackground background)
	{
		_background = background;
		EnsureLoaded();
		if (_justFinished != null)
		{
			_justFinished.NowFinished();
			_justFinished = null;
		}
		foreach (SportsNode node in _justOpened)
		{
			node.NowUnlockable();
		}
		_justOpened.Clear();
		SaveNodeStates();

		CloseMissionPopup();
		BackgroundButton.onClick.RemoveAllListeners();
		BackgroundButton.onClick.AddListener(OnClickBackground);

		SportsNode nextNode = NextPlayableNode();
		JumpTo(nextNode != null ? nextNode : root);
		_contentShownAt = ScrollRect.content.position;
	}

	public bool PopupOpen()
	{
		return MissionPopup.activeSelf || MissionTooltip.activeSelf;
	}

	public void OnClickBackground()
	{
		CloseMissionPopup();
	}

	public void CenterToRoot()
	{
		CloseMissionPopup();
		JumpTo(root);
	}

	/// <summary>
	/// A tap on a node (its button calls this): a locked node shakes; another opens its popup
	/// with Play (unlocked), Unlock and its price (unlockable), or its rewards (done).
	/// </summary>
	public void OnClickNode(SportsNode node)
	{
		if (MovingToSomewhere)
		{
			return;
		}
		if (node.Status == TreeNodeDataObject.NodeStateEnum.Locked)
		{
			node.SelectNotAllowed();
			return;
		}
		if (node.NType == TreeNodeDataObject.NodeType.RewardNode && node.Status == TreeNodeDataObject.NodeStateEnum.Unlocked)
		{
			// A reward node pays out when it is opened.
			node.Advance();
			GiveRewards(node);
			node.NowFinished();
			foreach (GameObjectNode next in node.NextNodes)
			{
				SportsNode nextNode = (SportsNode)next;
				if (nextNode.Status == TreeNodeDataObject.NodeStateEnum.Locked)
				{
					nextNode.Advance();
					nextNode.NowUnlockable();
				}
			}
			SaveNodeStates();
			return;
		}

		_selectedNode = node;
		MissionPopup.SetActive(true);
		MissionTooltip.SetActive(false);
		PlayButton.SetActive(node.Status == TreeNodeDataObject.NodeStateEnum.Unlocked || node.Status == TreeNodeDataObject.NodeStateEnum.Done);
		UnlockButton.SetActive(node.Status == TreeNodeDataObject.NodeStateEnum.Unlockable);
		UnlockCost.text = node.NodeCost.ToString();
		NextMissionButton.SetActive(false);
		StartCoroutine(MoveTo(node));
	}

	/// <summary>
	/// Pays the selected node's price in tickets and unlocks it; without enough tickets nothing
	/// changes and the popup stays open.
	/// </summary>
	public void OnClickUnlock()
	{
		if (_selectedNode == null || _selectedNode.Status != TreeNodeDataObject.NodeStateEnum.Unlockable)
		{
			return;
		}
		PlayerDataObject playerData = GameManager.Instance.PlayerData;
		if (playerData.tickets < _selectedNode.NodeCost)
		{
			_selectedNode.SelectNotAllowed();
			return;
		}
		playerData.tickets -= _selectedNode.NodeCost;
		_selectedNode.Advance();
		_selectedNode.NowUnlocked();
		SaveNodeStates();
		OnClickNode(_selectedNode);
	}

	/// <summary>
	/// Plays the selected node's mission: the match is set up from its template and the mission
	/// is remembered with its end condition, the score the template sets to reach, so the tree
	/// can resolve it when the player comes back.
	/// </summary>
	public void OnClickPlay()
	{
		if (_selectedNode == null)
		{
			return;
		}
		NewSportsMissionManager.Instance.LoadMission(_selectedNode.DataId);
		Mission mission = new Mission();
		mission.id = _selectedNode.DataId;
		mission.endConditions = new Mission.EndCondition[] { new Mission.EndCondition { type = Mission.EndConditionType.FootballGoals, amountRequired = GameManager.Instance.matchLength } };
		GameManager.Instance.missionThatWasPlayed = mission;
		SingletonBase<SceneController>.Instance.LoadScene("Game");
	}

	/// <summary>Moves the view to the next node to play and opens it.</summary>
	public void OnClickNextMission()
	{
		SportsNode nextNode = NextPlayableNode();
		if (nextNode != null)
		{
			OnClickNode(nextNode);
		}
	}

	private void Update()
	{
		if (_background != null)
		{
			_background.Follow(ScrollRect.content.position - _contentShownAt);
		}
	}

	private void CloseMissionPopup()
	{
		_selectedNode = null;
		MissionPopup.SetActive(false);
		MissionTooltip.SetActive(false);
	}

	private void GiveRewards(SportsNode node)
	{
		GameManager gameManager = GameManager.Instance;
		foreach (SportsNodeReward reward in node.Rewards)
		{
			switch (reward.RType)
			{
				case SportsNodeReward.RewardType.Coins:
					gameManager.PlayerData.coins += reward.Amount;
					gameManager.AddCoins(reward.Amount);
					gameManager.coinsAwardedFromMission += reward.Amount;
					break;
				case SportsNodeReward.RewardType.Tickets:
					gameManager.PlayerData.tickets += reward.Amount;
					break;
				case SportsNodeReward.RewardType.UpgradePoints:
					int character = gameManager.activeCharacter - 1;
					if (!gameManager.PlayerData.characterUpgradePoints.ContainsKey(character))
					{
						gameManager.PlayerData.characterUpgradePoints.Add(character, 0);
					}
					gameManager.PlayerData.characterUpgradePoints[character] += reward.Amount;
					break;
			}
		}
		gameManager.SaveGame();
	}

	private SportsNode FindMissionNode(int missionId)
	{
		foreach (SportsNode node in AllNodes())
		{
			if (node.NType == TreeNodeDataObject.NodeType.MissionNode && node.DataId == missionId)
			{
				return node;
			}
		}
		return null;
	}

	/// <summary>The first unlocked mission node, else the first unlockable one, in tree order.</summary>
	private SportsNode NextPlayableNode()
	{
		SportsNode unlockable = null;
		foreach (SportsNode node in AllNodes())
		{
			if (node.Status == TreeNodeDataObject.NodeStateEnum.Unlocked && node.NType == TreeNodeDataObject.NodeType.MissionNode)
			{
				return node;
			}
			if (unlockable == null && node.Status == TreeNodeDataObject.NodeStateEnum.Unlockable)
			{
				unlockable = node;
			}
		}
		return unlockable;
	}

	private SportsNode[] AllNodes()
	{
		return GetComponentsInChildren<SportsNode>(true);
	}

	/// <summary>
	/// Draws each node in its saved state, once; a tree never played starts with only its root
	/// unlocked.
	/// </summary>
	private void EnsureLoaded()
	{
		if (_loaded)
		{
			return;
		}
		_loaded = true;

		List<TreeNodeDataObject> saved;
		GameManager.Instance.PlayerData.SportsTreeNodes.TryGetValue(GameManager.Instance.activeTree, out saved);
		foreach (SportsNode node in AllNodes())
		{
			TreeNodeDataObject.NodeStateEnum state = node == root ? TreeNodeDataObject.NodeStateEnum.Unlocked : TreeNodeDataObject.NodeStateEnum.Locked;
			if (saved != null)
			{
				foreach (TreeNodeDataObject data in saved)
				{
					if (data.Id == node.NodeID)
					{
						state = data.NState;
						break;
					}
				}
			}
			node.Status = state;
		}
	}

	private void SaveNodeStates()
	{
		List<TreeNodeDataObject> states = new List<TreeNodeDataObject>();
		foreach (SportsNode node in AllNodes())
		{
			states.Add(new TreeNodeDataObject(node.NodeID, node.NType, node.Status, node.DataId));
		}
		GameManager.Instance.PlayerData.SportsTreeNodes[GameManager.Instance.activeTree] = states;
		GameManager.Instance.SaveGame();
	}

	/// <summary>Puts the node at the zoom location at once.</summary>
	private void JumpTo(SportsNode node)
	{
		ScrollRect.content.position += NodeZoomLocation.position - node.transform.position;
	}

	/// <summary>Slides the view until the node is at the zoom location.</summary>
	private IEnumerator MoveTo(SportsNode node)
	{
		MovingToSomewhere = true;
		ScrollRect.StopMovement();
		Vector3 start = ScrollRect.content.position;
		Vector3 end = start + (NodeZoomLocation.position - node.transform.position);
		for (float t = 0f; t < moveTime; t += Time.deltaTime)
		{
			float k = t / moveTime;
			ScrollRect.content.position = start + (end - start) * (k * k * (3f - 2f * k));
			yield return null;
		}
		ScrollRect.content.position = end;
		MovingToSomewhere = false;
	}
}
