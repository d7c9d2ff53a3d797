/*
 * In debug builds only, spawns the debug menu prefab as a child on each enable, after destroying
 * any earlier copy, and destroys it on disable.
 */
using UnityEngine;

public class LoadDebugMenu : MonoBehaviour {
    [SerializeField]
    private GameObject DebugMenuPrefab;

    private GameObject LoadedMenu;
    
    private void OnEnable()
    {
        if (Debug.isDebugBuild)
        {
            if(this.LoadedMenu != null)
            {
                Destroy(this.LoadedMenu);
            }

            this.LoadedMenu = Instantiate(this.DebugMenuPrefab);
            // SetParent keeps world placement by default, hence the local resets below. A zero
            // sizeDelta fills the parent if the menu's anchors stretch.
            this.LoadedMenu.transform.SetParent(this.transform);
            this.LoadedMenu.transform.localScale = Vector3.one;
            this.LoadedMenu.transform.localPosition = Vector3.zero;

            this.LoadedMenu.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        }
    }

    private void OnDisable()
    {
        if (Debug.isDebugBuild)
        {
            if(this.LoadedMenu != null)
            {
                Destroy(this.LoadedMenu);
            }
        }
    }

}
