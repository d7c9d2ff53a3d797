using System;
using UnityEngine;

namespace Serializer {
    /// <summary>
    /// Saves info about title and desc for each tree node type and state
    /// used in TreeView window
    /// </summary>
    [Serializable]
    public class TreeNodeDataObject {

        public enum NodeType {
            MissionNode,
            RewardNode
        }

        public enum NodeStateEnum {
            /// <summary>
            /// Inactive is -1 so Locked stays 0, which makes Locked the default of an unset or
            /// zeroed field; the later states follow as 1 to 3.
            /// </summary>
            Inactive = -1,
            Locked,
            Unlockable,
            Unlocked,
            Done
        }

        public int Id;
        /// <summary>
        /// DataId is stored apart from Id, so a node's own identity and the record it points to are
        /// separate values.
        /// </summary>
        public int DataId;
        public NodeStateEnum NState;
        public NodeType NType;
        public TreeNodeDataObject(int id, NodeType nodeType, NodeStateEnum nodeState, int dataId) {
            this.Id = id;
            this.DataId = dataId;
            this.NType = nodeType;
            this.NState = nodeState;
        }
    }
}
