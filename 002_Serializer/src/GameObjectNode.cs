/*
 * Nodes of a graph whose forward links are set in the inspector. On Start, each node that has no
 * id yet takes the next number from a static counter shared by all nodes, so ids are unique and
 * increasing within a run.
 */
using System.Collections.Generic;
using CalbeDex;
using UnityEngine;

public class GameObjectNode : MonoBehaviour {
    #region Public Properties
    /// <summary>
    /// Each read raises the shared counter before returning it, so the first id handed out is 1 and
    /// every read uses up a number.
    /// </summary>
    public static int Sid
    {
        get
        {
            _sid++;
            return _sid;
        }
    }

    public List<GameObjectNode> NextNodes
    {
        get { return nextNodes; }
    }

    public List<GameObjectNode> PreviousNodes
    {
        get
        {
            // If the list was set to null, a new empty one is made, so callers get a list rather
            // than null.
            if(previousNodes == null)
            {
                previousNodes = new List<GameObjectNode>();
            }
            return previousNodes;
        }
    }
    #endregion
    #region Private Serialized Properties
    [SerializeField]
    [Header("Node Settings")]
    private List<GameObjectNode> nextNodes = new List<GameObjectNode>();

    private List<GameObjectNode> previousNodes = new List<GameObjectNode>();

    [ReadOnlyInInspector]
    private int id = -1;
    #endregion
    #region Unity Methods
    private void Start()
    {
        // -1 marks a node with no id yet. A node that already holds an id keeps it.
        if(id == -1)
        {
            id = Sid;
        }
    }
    #endregion

    #region Private Static Fields
    private static int _sid = 0;
    #endregion
}
