/*
 * Instantiates a level prefab at the origin and returns its Level component. The name comes from
 * the enum's integer value, so a LevelID worth 3 loads NewLevels/Level3.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

    public LevelLoader() { }

    public Level LoadLevel(LevelID level)
    {
        string levelName = "Level" + (int)level;
        Level newLevel = null;
        GameObject prefab = (GameObject)Instantiate(Resources.Load("NewLevels/" + levelName), new Vector3(0, 0, 0), Quaternion.identity);
        newLevel = prefab.GetComponent<Level>();
        return newLevel;
    }

}
