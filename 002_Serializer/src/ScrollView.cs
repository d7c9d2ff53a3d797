/*
 * A ScrollRect that snaps to the child nearest the centre, enlarges children near the centre and
 * loops by recycling children. Each Update finds the child nearest the panel position. Once
 * dragging has stopped and velocity is low, it steps the content toward that child, rescales all
 * children and checks whether the content has drifted one item from its Awake position. On drift,
 * RearrangeChildren raises OnRearreange so a subscriber can supply items, destroys the item at one
 * end and shifts content by that item's width so the view holds still. During a drag the shift is
 * only stored, and OnDrag applies it by briefly ending and restarting the drag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class ScrollView : ScrollRect {
    private Vector3 contentPosAfterLoop;
    public delegate void DoOnRearreange(int dir);
    /// <summary>
    /// Starts with an empty handler, so the null checks in RearrangeChildren pass even with no
    /// subscribers.
    /// </summary>
    public event DoOnRearreange OnRearreange = (dir) => { };

    public int testInt = 0;
    public bool looping = true;
    public bool removeContent = true;
    public Utils.Orientation orientation = Utils.Orientation.Horizontal;

    /// <summary>
    /// Scale for children far from the centre; zoomAmount is the extra scale added at the centre.
    /// </summary>
    private float defaultScale = 0.5f;
    private float zoomAmount = 0.7f;
    /// <summary>
    /// Units moved per frame while snapping, so the snap speed depends on frame rate.
    /// </summary>
    private float snapSpeed = 2;
    /// <summary>
    /// Scroll velocity along the axis below which snapping begins.
    /// </summary>
    private float snapTresholdSpeed = 2;
    private float zoomTresholdDistanceFromCenter = 30;

    /// <summary>
    /// In looping mode the first two and last two entries are treated as extras: GoToItemAtIndex
    /// offsets by 2, GetLoopingIndex maps them back, and Clear destroys those four.
    /// </summary>
    public RectTransform[] children;

    private int currentItem;

    private bool dragging;
    private bool snappingToItem;
    private int snapDir;

    private bool initialized;

    public float border = 35;
    /// <summary>
    /// Content x at Awake; CheckContentPosition measures drift from it.
    /// </summary>
    private float initialPos;

    protected override void Awake() {
        base.Awake();
        // The pivot is centred before initialPos is read, so the reference x is taken with the
        // centred pivot.
        content.pivot = new Vector2(0.5f, content.pivot.y);
        initialPos = content.localPosition.x;
    }

    protected override void Start() {
        base.Start();
    }

    private float VectorToFloat(Vector3 vector) {
        if (this.orientation == Utils.Orientation.Horizontal) {
            return vector.x;
        } else {
            return vector.y;
        }
    }

    private Vector3 FloatToVector(float value) {
        if (this.orientation == Utils.Orientation.Horizontal) {
            return new Vector3(value, 0, 0);
        } else {
            return new Vector3(0, value, 0);
        }
    }

    /// <summary>
    /// Negated so the result compares directly with a child's localPosition: content at x -200
    /// gives 200, the position of a child at x 200.
    /// </summary>
    private float GetPanelPosition() {
        if (this.orientation == Utils.Orientation.Horizontal) {
            return content.localPosition.x * -1;
        } else {
            return content.localPosition.y * -1;
        }
    }

    /// <summary>
    /// Inverse of GetPanelPosition: turns a child coordinate into the content position that centres
    /// it, keeping the other two axes.
    /// </summary>
    private Vector3 VectorToPanelPos(Vector3 vector) {
        if (this.orientation == Utils.Orientation.Horizontal) {
            return new Vector3(vector.x * -1, content.localPosition.y, content.localPosition.z);
        } else {
            return new Vector3(content.localPosition.x, vector.y * -1, content.localPosition.z);
        }
    }

    /// <summary>
    /// Width of the last child removed by a leftward rearrange; AddNewContentAtLast subtracts it to
    /// get deltaMovement.
    /// </summary>
    public Vector3 lastContentSize = Vector3.zero;
    /// <summary>
    /// Width change between the newly appended item and the removed one. Removing 200 and adding
    /// 250 gives (50,0,0), which is added to the leftward shift.
    /// </summary>
    public Vector3 deltaMovement = Vector3.zero;
    /// <summary>
    /// dir &lt; 0 removes the last child and shifts content left; dir &gt; 0 removes the first
    /// child and shifts right. The width includes the HorizontalLayoutGroup spacing, and the shift
    /// uses x alone whatever the orientation. The handler runs before the end child is picked for
    /// destruction. Destroy is deferred to the end of the frame, so the child counts here still
    /// include it.
    /// </summary>
    private void RearrangeChildren(int dir) {
        if (dir < 0) {
            float width = content.GetChild(content.childCount - 1).GetComponent<RectTransform>().rect.width + this.GetComponentInChildren<HorizontalLayoutGroup>().spacing;
            if (!dragging) {
                if (OnRearreange != null) {
                    OnRearreange(dir);
                    if (removeContent) {
                        Transform obj = content.GetChild(content.childCount - 1);
                        lastContentSize = new Vector3(obj.GetComponent<LayoutElement>().preferredWidth, 0, 0);
                        Destroy(obj.gameObject);
                    }
                }
                content.localPosition += new Vector3(-width, 0, 0) + deltaMovement;
            } else {
                // While dragging, only the target position is kept; OnDrag applies it on the next
                // drag event.
                contentPosAfterLoop = content.localPosition + new Vector3(-width, 0, 0);
            }
        } else if (dir > 0) {
            float width = content.GetChild(0).GetComponent<RectTransform>().rect.width + this.GetComponentInChildren<HorizontalLayoutGroup>().spacing;
            if (!dragging) {
                if (OnRearreange != null) {
                    OnRearreange(dir);
                    if (removeContent) {
                        Transform i = content.GetChild(0);
                        Destroy(i.gameObject);
                    }
                }
                content.localPosition += new Vector3(width, 0, 0);
            } else {
                contentPosAfterLoop = content.localPosition + new Vector3(width, 0, 0);
            }
        }
    }

    public void AddNewContentAtIndex(GameObject newItem, int index) {
        RectTransform rt = newItem.GetComponent<RectTransform>();
        // SetParent keeps world scale, so localScale is reset to one afterwards; Update then
        // applies the zoom scale.
        rt.SetParent(content);
        rt.localScale = Vector3.one;
        rt.SetSiblingIndex(index);
    }

    public void AddNewContentAtTop(GameObject newItem) {
        RectTransform rt = newItem.GetComponent<RectTransform>();
        rt.SetParent(content);
        rt.localScale = Vector3.one;
        rt.SetAsFirstSibling();
    }

    public void AddNewContentAtLast(GameObject newItem) {
        RectTransform rt = newItem.GetComponent<RectTransform>();
        // Uses lastContentSize from the most recent leftward rearrange; it is zero before any such
        // rearrange.
        deltaMovement = new Vector3(newItem.GetComponent<LayoutElement>().preferredWidth, 0, 0) - lastContentSize;
        rt.SetParent(content);
        rt.localScale = Vector3.one;
        rt.SetAsLastSibling();
    }

    public int ContentChildCount() {
        return content.childCount;
    }

    public void ClearContent() {
        StopMovement();
        // Destroy is deferred, so the child count stays the same until the frame ends.
        foreach (Transform child in content) {
            Destroy(child.gameObject);
        }
    }

    void CheckContentPosition() {
        if (content.childCount > 0) {
            Transform item = content.GetChild(0);
            float width = item.GetComponent<RectTransform>().rect.width + this.GetComponentInChildren<HorizontalLayoutGroup>().spacing;

            // Example: a first child 200 wide with spacing 35 triggers a rearrange once content x
            // moves more than 235 from initialPos in either direction.
            if (content.localPosition.x > initialPos + width) {
                RearrangeChildren(-1);
            } else if (content.localPosition.x < initialPos - width) {
                RearrangeChildren(1);
            }
        }
    }

    void Update() {
        if (content.childCount <= 0) {
            return;
        }

        // Math stuff
        float panelPosition = GetPanelPosition();

        // The search is skipped while snapping, so the target stays fixed until the snap ends.
        // With the strict comparison, the lowest index wins a tie.
        if (!snappingToItem) {
            float shortestPos = float.MaxValue;
            for (int i = 0; i < content.childCount; i++) {
                float distance = VectorToFloat(content.GetChild(i).localPosition) - panelPosition;

                if (Mathf.Abs(distance) < Mathf.Abs(shortestPos)) {
                    currentItem = i;
                    shortestPos = distance;
                }
            }
        }

        // Snap to item if we are not dragging
        if (!snappingToItem && !dragging && Mathf.Abs(VectorToFloat(velocity)) < snapTresholdSpeed) {
            // StopMovement clears the ScrollRect's inertia so the snap steps are not fought by
            // leftover velocity. A distance of exactly 0 starts no snap.
            StopMovement();
            float distance = VectorToFloat(content.GetChild(currentItem).localPosition) - panelPosition;

            if (distance < 0) {
                snapDir = -1;
                snappingToItem = true;
            } else if (distance > 0) {
                snapDir = 1;
                snappingToItem = true;
            }
        }

        // Move the panel so that the item is in the center
        if (!dragging && snappingToItem) {
            float itemPosition = VectorToFloat(content.GetChild(currentItem).localPosition);
            float distance = itemPosition - panelPosition;

            if (distance > 0) {
                content.localPosition -= FloatToVector(snapSpeed);
            } else if (distance < 0) {
                content.localPosition += FloatToVector(snapSpeed);
            }
            panelPosition = GetPanelPosition();

            // keep locking track to see when we need to stop so we dont't shoot past the target
            if (distance == 0) {
                snappingToItem = false;
            } else {
                if (snapDir == -1) {
                    if (panelPosition > itemPosition) {
                        snappingToItem = false;
                        content.localPosition = VectorToPanelPos(FloatToVector(itemPosition));
                    }
                } else if (snapDir == 1) {
                    if (panelPosition < itemPosition) {
                        snappingToItem = false;
                        content.localPosition = VectorToPanelPos(FloatToVector(itemPosition));
                    }
                }
            }

        }

        // zoom items closest to center
        panelPosition = GetPanelPosition();
        // Example: a child 15 from the centre gets 0.5 + (0.7/30)·15 = 0.85. The clamp to 1 caps
        // the scale at 0.5 + (0.7/30)·29 ≈ 1.18.
        foreach (RectTransform transform in content) {
            float distance = Mathf.Abs(VectorToFloat(transform.localPosition) - panelPosition);

            if (distance < 1) {
                distance = 1;
            }

            if (distance < zoomTresholdDistanceFromCenter) {
                float scale = defaultScale + ((zoomAmount / zoomTresholdDistanceFromCenter) * (zoomTresholdDistanceFromCenter - distance));
                transform.localScale = new Vector3(scale, scale, 1);
            } else {
                transform.localScale = new Vector3(defaultScale, defaultScale, 1);
            }
        }

        // Runs after snapping moves the content, so the drift check uses this frame's position.
        CheckContentPosition();

    }

    private IEnumerator FinishInitialization(int position) {
        // Waits one frame before reading child positions in GoToItemAtIndex.
        yield return 0;
        GoToItemAtIndex(position);
        StopMovement();
        initialized = true;
    }

    override public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnBeginDrag(eventData);
        dragging = true;
        snappingToItem = false;
        contentPosAfterLoop = Vector3.zero;
    }

    override public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnDrag(eventData);
        // Vector3.zero means no pending loop position. OnEndDrag clears dragging, so
        // RearrangeChildren takes its removing branch: a positive stored x gives dir -1. The
        // stored position then replaces the shift RearrangeChildren applied, and OnBeginDrag
        // resumes the drag from the current pointer.
        if (contentPosAfterLoop != Vector3.zero) {
            OnEndDrag(eventData);
            RearrangeChildren(-(int)Mathf.Sign(contentPosAfterLoop.x));
            content.localPosition = contentPosAfterLoop;
            OnBeginDrag(eventData);
            contentPosAfterLoop = Vector3.zero;
        }
		
    }

    override public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        base.OnEndDrag(eventData);
        dragging = false;
    }

    // used for looping scroll to pass back the correct index
    private int GetLoopingIndex(int i) {
        if (i == 0) {
            // Assumes at least six children; fewer would return a negative index.
            return children.Length - 6;
        } else if (i == 1) {
            return children.Length - 5;
        }

        if (i == children.Length - 1) {
            return 1;
        } else if (i == children.Length - 2) {
            return 0;
        }

        i = i - 2;

        return i;
    }

    public int GetCurrentlySelectedItem() {
        if (looping) {
            return GetLoopingIndex(currentItem);
        }
        return currentItem;
    }

    /// <summary>
    /// In looping mode the index is shifted past the two leading extras and checked against length
    /// minus 2. With 10 children, index 3 uses children[5]; index 6 becomes 8, fails the check and
    /// falls back to children[0].
    /// </summary>
    public void GoToItemAtIndex(int index) {
        float count = children.Length;

        if (looping) {
            count = count - 2;
            index = index + 2;
        }

        if (index < 0 || index >= count) {
            index = 0;
        }

        float pos = VectorToFloat(children[index].localPosition);
        content.localPosition = VectorToPanelPos(FloatToVector(pos));
    }

    public void Clear() {
        initialized = false;
        StopMovement();

        // DetachChildren unparents every content child before the end entries are destroyed and
        // the others hidden.
        content.DetachChildren();

        if (children != null && looping) {
            Destroy(children[0].gameObject);
            Destroy(children[1].gameObject);
            Destroy(children[children.Length - 2].gameObject);
            Destroy(children[children.Length - 1].gameObject);

            for (int i = 0; i < children.Length; i++) {
                // Destroyed objects compare as null only once destruction runs at the end of the
                // frame, so the four destroyed entries are also deactivated here.
                if (children[i] != null) {
                    children[i].gameObject.SetActive(false);
                }
            }
        }
    }

}
