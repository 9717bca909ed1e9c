using UnityEngine;

/// <summary>
/// Sits on a door prefab; the door enters its slot by the animation of its DoorType.
/// </summary>
public class DoorAnimation : MonoBehaviour {
    [Header("Public Stuff")]
    public DoorType DoorType;
    public float SlideDistance = 2f;
    public float AnimationTime = .8f;

    /// <summary>
    /// Center opens out from the middle, Left and Right slide in from their side, Manual swings in
    /// on its hinge.
    /// </summary>
    public void ApplyDoorAnimation() {
        Vector3 endPosition = transform.localPosition;
        switch (DoorType) {
            case DoorType.Center:
                iTween.ScaleFrom(gameObject, new Vector3(0, transform.localScale.y, transform.localScale.z), AnimationTime);
                break;
            case DoorType.Left:
            case DoorType.Right:
                transform.localPosition = endPosition + Vector3.right * (DoorType == DoorType.Left ? -SlideDistance : SlideDistance);
                iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "time", AnimationTime, "islocal", true));
                break;
            case DoorType.Manual:
                Vector3 endRotation = transform.localEulerAngles;
                transform.localEulerAngles = endRotation + new Vector3(0, -90, 0);
                iTween.RotateTo(gameObject, iTween.Hash("rotation", endRotation, "time", AnimationTime, "islocal", true));
                break;
        }
    }
}
