/*
 * Each frame shows the target object when player one's car id is 0 or is among the player's open
 * car ids, and hides it otherwise.
 */
using UnityEngine;

public class CanSelectCharacter : MonoBehaviour {

    [SerializeField]
    private GameObject objectToHide;

    /// <summary>
    /// Show and Hide return early when the object is already in the wanted state.
    /// </summary>
    private void Show(){
        if (objectToHide.activeSelf){
            return;
        }

        objectToHide.SetActive(true);
    }

    private void Hide(){
        if (!objectToHide.activeSelf){
            return;
        }

        objectToHide.SetActive(false);
    }


	void Update () {
	
        if(SingletonBase<GameManager>.Instance.matchSettings.p1Car != 0)
        {
            if(SingletonBase<GameManager>.Instance.PlayerData.openCarIds.Contains(SingletonBase<GameManager>.Instance.matchSettings.p1Car))
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
        else
        {
            Show();
        }
	
	}
}
