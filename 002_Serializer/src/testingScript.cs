/*
 * Every frame, copies the inspector sorting order and sorting layer name onto this object's
 * Renderer.
 */
using UnityEngine;

public class testingScript : MonoBehaviour {


    public int indx = 0;
    public string layer = "default";
    private void Update()
    {
        GetComponent<Renderer>().sortingOrder = indx;
        GetComponent<Renderer>().sortingLayerName = layer;
    }




}
