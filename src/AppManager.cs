using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-persistent singleton that carries the shape picked in the preview scene into the
/// configurator scene.
/// </summary>
public class AppManager : MonoBehaviour {
    private static AppManager instance = null;

    [Header("Public Stuff")]
    public int SelectedShapeIndex;

    public static AppManager Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// The first instance survives scene loads and any later copy destroys itself, as in
    /// GameManager.
    /// </summary>
    private void OnEnable() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Keeps the index and loads scene 1, the configurator.
    /// </summary>
    public void SetSelectedShape(int shapeIndex) {
        SelectedShapeIndex = shapeIndex;
        SceneManager.LoadScene(1);
    }
}
