/*
 * Controls one configurable shape. Each call to ToggleShapeModes switches between two menu modes
 * by rotating the shape, and outside Editor preview it also moves the body parts and the camera. A
 * non-Editor shape registers its transforms and body materials with GameManager on Start.
 * SaveObjType records which GameObject fills each part slot, and SetShapeComponentesResualt
 * gathers every part's TransformHolder result for the final submission.
 */
using Proyecto26;
using System.Collections.Generic;
using UnityEngine;

public class ShapeManger : MonoBehaviour {

    [Header("Public Stuff")]
    public PreviewMode currentShapeMode;
    [Space]
    public ShapeStuff Shape_Container;

    [Space]
    public MenuMode ShapeMode;
    public Vector3 V3ModeOne;
    public Vector3 V3ModeTwo;
    public bool IsModeOne = true;

    public List<GameObject> BodyContTranforms = new List<GameObject>();
    /// <summary>
    /// Filled in Awake in the same order as BodyContTranforms, and ToggleShapeModes pairs the two
    /// lists by index.
    /// </summary>
    List<Vector3> BodyContStartPostions = new List<Vector3>();

    private void OnEnable() {

    }

    void Awake() {
        // Captured before any toggle moves the parts, so Mode1 can return them to these positions.
        for (int x = 0; x < BodyContTranforms.Count; x++) {
            BodyContStartPostions.Add(BodyContTranforms[x].transform.localPosition);
        }
    }

    void Start() {
        // Editor-mode shapes hide their body parts and skip registration with GameManager.
        if (currentShapeMode == PreviewMode.Editor) {

            for (int x = 0; x < BodyContTranforms.Count; x++) {
                BodyContTranforms[x].gameObject.SetActive(false);
            }
        }
        else {
            GameManager.Instance.SetUpShapeProperties(Shape_Container.Shape_Tranforms.Shapetransforms);
            GameManager.Instance.SetUpShapeBody(Shape_Container.Shape_Properties.ShapeMaterails);
        }
    }

    public void ToggleShapeModes() {
        // IsModeOne names the mode being left: true switches to Mode2 using V3ModeTwo.
        if (IsModeOne) {
            Debug.Log("Mode2");
            ShapeMode = MenuMode.Mode2;
            StartShapeAnimation(V3ModeTwo);

            if (currentShapeMode != PreviewMode.Editor) {
                for (int x = 0; x < BodyContTranforms.Count; x++) {
                    // Moves each part 15 units back from its start along its own forward axis in local
                    // space.
                    iTween.MoveTo(BodyContTranforms[x].gameObject, iTween.Hash("position", BodyContStartPostions[x] + BodyContTranforms[x].transform.localRotation * Vector3.forward * -15f, "time", .8f, "delay", 0f, "islocal", true));
                }

                // The camera gets true when entering Mode2 and false when returning to Mode1.
                CameraManager.Instance.SetUpCameraAnimation(true);
            }
        }
        else {
            Debug.Log("Mode1");
            ShapeMode = MenuMode.Mode1;
            StartShapeAnimation(V3ModeOne);
            if (currentShapeMode != PreviewMode.Editor) {
                for (int x = 0; x < BodyContTranforms.Count; x++) {
                    // Returns each part to the position saved in Awake, starting after a 0.1 s
                    // delay.
                    iTween.MoveTo(BodyContTranforms[x].gameObject, iTween.Hash("position", BodyContStartPostions[x], "time", .7f, "delay", .1f, "islocal", true));
                }

                CameraManager.Instance.SetUpCameraAnimation(false);
            }

        }

        // The flag is flipped after either branch, so successive calls alternate between the two
        // modes.
        IsModeOne = !IsModeOne;
    }

    public void StartShapeAnimation(Vector3 TargetV3) {
        // Editor shapes turn over 1 s after a 0.15 s delay, and all others over 0.6 s.
        if (currentShapeMode == PreviewMode.Editor) {
            iTween.RotateTo(gameObject, iTween.Hash("rotation", TargetV3, "time", 1f, "delay", .15f));
        }
        else {
            iTween.RotateTo(gameObject, TargetV3, .6f);
        }
    }

    public bool IsShapeInMode(MenuMode targetMode) {
        return ShapeMode == targetMode;
    }

    public void SaveObjType(ObjType objtype, GameObject targetObj) {
        switch (objtype) {
            case ObjType.Door:
            // The default case shares the Door branch, so an unlisted type replaces the door.
            // Replacing the door also swaps BodyContTranforms[1], which needs at least two
            // entries. The saved start position at index 1 still belongs to the earlier door.
            default:
                Shape_Container.Shape_Container.Door = targetObj;
                BodyContTranforms[1] = targetObj;
                break;
            case ObjType.Handle:
                Shape_Container.Shape_Container.Handle = targetObj;
                break;
            case ObjType.Cell:
                Shape_Container.Shape_Container.LightRoof = targetObj;
                break;
            case ObjType.ControlPanel:
                Shape_Container.Shape_Container.ControlPanel = targetObj;
                break;
            case ObjType.DoorFrame:
                Shape_Container.Shape_Container.DoorFrame = targetObj;
                break;
            case ObjType.Body:
                Shape_Container.Shape_Container.Body.LeftSideWall = targetObj;
                break;
        }
    }

    /// <summary>
    /// This Is Needed For the Final Submit
    /// </summary>
    /// <returns></returns>
    public TypeReviwer SetShapeComponentesResualt() {
        if (Shape_Container.ShapeReviwer.ShapeModels.Count > 0) {
            // Clearing first stops repeated calls from appending duplicates. The same ShapeReviwer
            // object is returned each time, so earlier holders of it see the refreshed list.
            Shape_Container.ShapeReviwer.ShapeModels.Clear();
        }

        for (int x = 0; x < Shape_Container.Shape_Tranforms.Shapetransforms.Length; x++) {
            // Every entry in Shapetransforms must carry a TransformHolder.
            Shape_Container.ShapeReviwer.ShapeModels.Add(Shape_Container.Shape_Tranforms.Shapetransforms[x].GetComponent<TransformHolder>().GetMyComponentResualt());
        }

        return Shape_Container.ShapeReviwer;
    }

    public void PostShape() {
        RestClient.Get<ShapeProperties>("https://configurator-db.example/Data/Shapes/Shape1.json").Then(result => {
            // Replaces Shape_Properties with the whole fetched object for the fixed Shape1.json,
            // unlike GameManager, which copies only names and prices.
            Shape_Container.Shape_Properties = result;
            Debug.Log(result);
        }).Catch(error => Debug.Log(error.Message));
    }
}
