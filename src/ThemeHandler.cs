/*
 * Keeps a scene-surviving object that loads the background and foreground theme sprites named by
 * GameData into static fields other code reads.
 */
using UnityEngine;

public class ThemeHandler : MonoBehaviour
{
    public static Sprite bg;
    public static Sprite fg;

    public ThemeHandler() { }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start ()
    {
        LoadThemes();
	}

    public static void LoadThemes()
    {
        bg = Resources.Load("Themes/Background" + GameData.Instance.bgTheme, typeof(Sprite)) as Sprite;
        fg = Resources.Load("Themes/Foreground" + GameData.Instance.fgTheme, typeof(Sprite)) as Sprite;

        // Frees unreferenced assets, which can include sprites these fields held before reloading.
        Resources.UnloadUnusedAssets();
    }

}
