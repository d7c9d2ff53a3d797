/*
 * Each LoadUI destroys the last spawned instance and instantiates the theme's object for this type
 * as a child.
 */
using UnityEngine;

public class ThemedGameObjectChanger : ThemeUIChanger
{
    [SerializeField] private ThemeDataScriptableObject.ThemedObjects _objectType;

    private GameObject currentObject;

    protected override void LoadUI()
    {
        if (currentObject != null)
        {
            Destroy(currentObject);
        }
        
        currentObject = SingletonBase<ThemeManager>.Instance.GetThemedGameObject(_objectType);

        if (currentObject != null)
        {
            // Keep the clone rather than the source, so the next reload destroys only the
            // instance.
            currentObject = Instantiate(currentObject, transform);
        }
    }
}
