using UnityEngine;

/// <summary>
/// Sits on the camera and moves it to a target, or to its view for a menu mode.
/// </summary>
public class CameraManager : MonoBehaviour {
    private static CameraManager instance;

    [Header("Public Stuff")]
    public Vector3 V3ModeOne;
    public Vector3 V3ModeTwo;
    public float MoveTime = 1f;

    public static CameraManager Instance {
        get {
            return instance;
        }
    }

    private void OnEnable() {
        instance = this;
    }

    public void MoveTo(Vector3 target) {
        iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", MoveTime));
    }

    /// <summary>
    /// true moves the camera to its Mode2 view, false back to its Mode1 view.
    /// </summary>
    public void SetUpCameraAnimation(bool isModeTwo) {
        MoveTo(isModeTwo ? V3ModeTwo : V3ModeOne);
    }
}
