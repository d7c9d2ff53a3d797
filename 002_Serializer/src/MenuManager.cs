using CalbeDex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens one menu at a time: the current one closes fully before the next is shown.
/// </summary>
public class MenuManager : SingletonBase<MenuManager> {

    [SerializeField] Menu[] _menus;
    Dictionary<System.Type, Menu> _cachedMenus;
    Stack<Menu> _menuHistory;

    Menu _activeMenu;

    /// <summary>
    /// Must run before GetMenu, which reads the cache this creates.
    /// </summary>
    public IEnumerator Init() {

        _cachedMenus = new Dictionary<System.Type, Menu>();
        _menuHistory = new Stack<Menu>();
        
        yield return null;
    }

    /// <summary>
    /// Closes the active menu and shows the one it replaced. Throws if the history is empty.
    /// </summary>
    public void Back() {
        Menu menu = _menuHistory.Pop();
        _activeMenu.CloseMenu(() => {
            _activeMenu = menu;
            menu.ShowMenu();
        });
    }

    public void ShowMenu(Menu menu) {
        if(_activeMenu != null) {
            // A menu destroyed on close can't be shown again, so only the others are kept for Back.
            if (!_activeMenu.DestroyOnClose) {
                _menuHistory.Push(_activeMenu);
            }
            // The active menu changes only after the close animation ends, so during that time it
            // still points to the closing menu.
            _activeMenu.CloseMenu(() => { 
                _activeMenu = menu; 
                menu.ShowMenu(); 
            });
        } else {
            _activeMenu = menu;
            _activeMenu.ShowMenu();
        }        
    }

    /// <summary>
    /// Each call creates a new copy from the prefab unless the type is already cached.
    /// </summary>
    public T GetMenu<T>() where T : Menu<T> {
        if (_cachedMenus.ContainsKey(typeof(T))) {
            return _cachedMenus[typeof(T)] as T;
        }

        System.Type _targetMenuType = typeof(T);

        for (int i = 0; i < _menus.Length; i++) {
            
            if(_menus[i].GetType() == _targetMenuType) {
                GameObject gameObj = Instantiate(_menus[i].gameObject, Vector3.zero, Quaternion.identity);

                // Only menus that persist after closing are cached, and the cache holds the copy
                // just made.
                if (!_menus[i].DestroyOnClose) {
                    _cachedMenus.Add(_targetMenuType, gameObj.GetComponent<T>());
                }

                return gameObj.GetComponent<T>();
            }
        }

        return null;
    }
}
