using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The app object: carries the menu's choices into the match. It lives across scene loads; the
/// first instance stays and a later one removes itself.
/// </summary>
public class MApplication : MonoBehaviour
{
    public static MApplication instance;

    /// <summary>
    /// True for the classic game with its clock, false for the endless one.
    /// </summary>
    public bool mod = true;
    public Sprite flag;
    public Sprite arena;
    public Sprite bort;
    public bool pause;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
