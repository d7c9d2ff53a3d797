/*
 * Dims the screen with this object's Image during onboarding and lifts chosen objects above it.
 * Each frame Update compares GameManager's saved gamePhase with the cached phase, and on a change
 * SetPhase strips the Canvas and GraphicRaycaster from the previous phase's objects and queues the
 * new phase's objects. UpdateSorting then gives each queued object, once it is active in the
 * hierarchy, an override-sorting Canvas one order above this layer's own canvas, plus a raycaster.
 * Phase 0 hides the overlay, and any phase other than 0 to 3 deactivates this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnboardingBlackLayer : MonoBehaviour {
    public GameObject[] onboardingPhase1ActiveObjects;
    public GameObject[] onboardingPhase2ActiveObjects;
    public GameObject[] onboardingPhase3ActiveObjects;
    public GameObject[] onboardingPhase4ActiveObjects;
    Image _blackLayer;
    Canvas _myCanvas;
    /// <summary>
    /// Objects waiting to be raised above the overlay. An entry leaves only once it is active in
    /// the hierarchy, so an inactive object stays queued over later frames.
    /// </summary>
    List<GameObject> _objectsToSort = new List<GameObject>();
    /// <summary>
    /// Set to -1 in OnEnable, so the next Update calls SetPhase for any saved phase except -1.
    /// </summary>
    int _currentPhase;

    /// <summary>
    /// When true, Update never calls SetPhase and OnEnable keeps the cached phase, but objects
    /// already queued are still raised.
    /// </summary>
    public bool ignorePhase;

    void Awake() {
        _blackLayer = GetComponent<Image>();
        _myCanvas = GetComponent<Canvas>();
    }

    void Start() {
        transform.localScale = new Vector3(1, 1, 1);
    }

    void OnEnable() {
        if (!ignorePhase) {
            _currentPhase = -1;
        }
    }

    void OnDisable() {
        ResetSorting(onboardingPhase1ActiveObjects);
        ResetSorting(onboardingPhase2ActiveObjects);
        _objectsToSort.Clear();
    }

    // Update is called once per frame
    void Update () {
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase != _currentPhase && !ignorePhase) {
            SetPhase(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
        }

        UpdateSorting();
	}

    /// <summary>
    /// The queue is cleared first, so previous-phase objects that were never raised are dropped.
    /// For example, moving to phase 2 puts phase-1 objects back under the overlay and queues the
    /// phase-2 objects.
    /// </summary>
    void SetPhase(int phase) {
        _objectsToSort.Clear();
        if (phase == 0) {
            _blackLayer.enabled = false;
        } else if (phase == 1) {
            SetSorting(onboardingPhase1ActiveObjects);
        } else if (phase == 2) {
            ResetSorting(onboardingPhase1ActiveObjects);
            SetSorting(onboardingPhase2ActiveObjects);
        } else if (phase == 3) {
            ResetSorting(onboardingPhase2ActiveObjects);
            SetSorting(onboardingPhase3ActiveObjects);
        } else {
            ResetSorting(onboardingPhase3ActiveObjects);
            // SetActive(false) triggers OnDisable, which resets the phase 1 and 2 objects and
            // empties the queue.
            this.gameObject.SetActive(false);
        }

        _currentPhase = phase;
    }

    public void SetSorting(GameObject[] objects) {
        _blackLayer.enabled = true;
        foreach (GameObject gameObject in objects) {
            _objectsToSort.Add(gameObject);
        }
    }

    /// <summary>
    /// The GraphicRaycaster is removed before the Canvas because Unity's GraphicRaycaster requires
    /// a Canvas on the same object. DestroyImmediate removes both within this frame.
    /// </summary>
    public void ResetSorting(GameObject[] objects) {
        foreach (GameObject gameObject in objects) {
            GraphicRaycaster g = gameObject.GetComponent<GraphicRaycaster>();
            if (g != null) {
                DestroyImmediate(g);
            }

            Canvas c = gameObject.GetComponent<Canvas>();
            if (c != null) {
                DestroyImmediate(c);
            }
        }
    }

    public void UpdateSorting() {
        // Runs backwards because raised entries are removed inside the loop; a forward loop would
        // skip the entry after each removal.
        for (int i = _objectsToSort.Count - 1; i >= 0; i--) {
            GameObject gameObject = _objectsToSort[i];

            if (gameObject.activeInHierarchy) {
                Canvas c = gameObject.GetComponent<Canvas>();
                if (c == null) {
                    c = gameObject.AddComponent<Canvas>();
                }
                c.overrideSorting = true;

                c.sortingLayerName = _myCanvas.sortingLayerName;
                // Same sorting layer, one order higher: an overlay at order 10 puts the object at
                // 11, drawn over the black layer.
                c.sortingOrder = _myCanvas.sortingOrder + 1;

                GraphicRaycaster g = gameObject.GetComponent<GraphicRaycaster>();
                if (g == null) {
                    gameObject.AddComponent<GraphicRaycaster>();
                }

                _objectsToSort.Remove(gameObject);
            }
        }

    }
}
