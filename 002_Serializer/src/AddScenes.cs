/*
 * On Awake, loads each scene named in the serialized array additively, in array order; a null
 * array loads nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AddScenes : MonoBehaviour
{
    [SerializeField]
    string[] _scenesToAdd;
    void Awake()
    {
        if(_scenesToAdd != null)
        {
            for (int i = 0; i < _scenesToAdd.Length; i++)
            {
                SceneManager.LoadScene(_scenesToAdd[i], LoadSceneMode.Additive);
            }
        }
    }
}
