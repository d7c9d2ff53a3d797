/*
 * Creates and tracks arrow highlights that point at objects. Highlight instantiates the
 * Highlighter prefab under Parent, places it on the target, records it and starts its
 * ArrowHighlight with direction and offset. ResetHighlight without arguments destroys every
 * tracked highlight; the one-argument form destroys and removes only the matching instance, as
 * ArrowHighlight requests when its target disappears.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class FirstTimeFlowHighlighter : SingletonBase<FirstTimeFlowHighlighter>
{    
    [SerializeField]
    private GameObject Highlighter;
        
    [SerializeField]
    private Transform Parent;

    private List<GameObject> highlights = new List<GameObject>();

    public void Highlight(GameObject objectToHighlight)
    {
        Highlight(objectToHighlight, Vector2.right, 10.0f);
    }

    public void Highlight(GameObject objectToHighlight, Vector2 Direction, float offset = 10.0f)
    {
        if (objectToHighlight != null)
        {
            GameObject highlight = Instantiate(Highlighter) as GameObject;
            if (Parent == null)
            {
                // Without a set Parent, uses the second child of a MenuHandler found in the scene.
                Parent = FindObjectOfType<MenuHandler>().transform.GetChild(1);
            }
            highlight.transform.parent = Parent;
            highlight.transform.position = objectToHighlight.transform.position;
            highlight.transform.localScale = Vector3.one;
            highlights.Add(highlight);

            highlight.GetComponent<ArrowHighlight>().InitArrow(Direction, objectToHighlight.transform, offset);
        }
    }

    public void ResetHighlight()
    {
        foreach (GameObject obj in highlights)
        {
            Destroy(obj);
        }

        highlights.Clear();
    }

    public void ResetHighlight(GameObject objectToReset)
    {
        int index = -1;
        for (int i = 0; i < highlights.Count; i++)
        {
            if (highlights[i] == objectToReset)
            {
                Destroy(highlights[i]);
                index = i;
                break;
            }
        }

        // An object not in the list leaves index at -1, so nothing is removed.
        if (index != -1)
        {
            highlights.RemoveAt(index);
        }        
    }
}
