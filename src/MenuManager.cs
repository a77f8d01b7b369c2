using System;
using UnityEngine;

/// <summary>
/// The root component of a menu; MenuManager shows and hides its GameObject.
/// </summary>
public class MenuWindow : MonoBehaviour
{
}

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }

    public event Action<MenuWindow> MenuOpen;
    public event Action<MenuWindow> MenuClose;

    public MenuWindow CurrentMenu { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Hides the current menu and raises MenuClose for it, then shows the new one and raises
    /// MenuOpen.
    /// </summary>
    public void OpenMenu(MenuWindow menu)
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.gameObject.SetActive(false);
            if (MenuClose != null)
            {
                MenuClose(CurrentMenu);
            }
        }
        CurrentMenu = menu;
        menu.gameObject.SetActive(true);
        if (MenuOpen != null)
        {
            MenuOpen(menu);
        }
    }
}
