/*
 * Click handler that finds the scene manager by name and starts its replay.
 */
using UnityEngine;

public class DroneReplay : MonoBehaviour 
{

    public void WatchReplay()
    {
        BaseScene scene = GameObject.Find(Loader.SCENE_MANAGER_NAME).GetComponent<BaseScene>();

        scene.PlayReplay();
    }

}
