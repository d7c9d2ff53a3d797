using UnityEngine;

/// <summary>
/// Holds no behaviour, so it only serves as a component to mark or find objects.
/// </summary>
public class EditorImage : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
