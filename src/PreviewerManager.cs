/*
 * Shape browser: it lays the preview prefabs out 25 units apart along X and steps through them
 * with Next and Previous. Each step toggles the old and new shape's mode, moves the camera and
 * rebuilds the texture thumbnails, and SelectButton hands the current index to AppManager. On
 * Start it also retries the accessory download if GameManager left it pending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreviewerManager : MonoBehaviour {
    private static PreviewerManager instance = null;
    public ShapeReviwer[] AllShapesPrefabs;

    [Space]
    public Button NxtButton;
    public Button PrvButton;
    [SerializeField]
    private int CurrentIndex;
    private Vector3 TargetVector;

    [Space]
    public GameObject TextuersContainer;
    public Image ImageButtonPrefab;
    public List<Image> TextuersButtons = new List<Image>();

    public static PreviewerManager Instance {
        get {
            return instance;
        }
    }

    private void OnEnable() {
        // Any newly enabled instance overwrites the static reference. Nothing is destroyed or kept
        // across loads.
        instance = this;
    }

    void Start() {

        for (int x = 0; x < AllShapesPrefabs.Length; x++) {
            // TargetVector starts at zero, so shape x sits at X = 25·x. Three shapes land at 0, 25
            // and 50.
            AllShapesPrefabs[x].ShapePrefab.transform.position = TargetVector;
            TargetVector.x += 25;
        }

        //This to make sure all prefabs are in preview mode on 0 

        AllShapesPrefabs[0].ShapePrefab.gameObject.GetComponent<ShapeManger>().ToggleShapeModes();
        TargetVector = new Vector3(CurrentIndex * 25, 1f, -15f);

        // Builds the thumbnails for the first shape.
        ShowShapeTextuers(0);

        //Make sure data is uptodate
        if (GameManager.Instance.NeedToRefreshData) {
            GameManager.Instance.GetShapeAccessoriesData();
        }
    }

    public void NextButton() {
        if (CurrentIndex < AllShapesPrefabs.Length - 1) {
            // The shape being left is toggled back and the new one toggled in, so only the current
            // shape is in the switched mode.
            AllShapesPrefabs[CurrentIndex].ShapePrefab.gameObject.GetComponent<ShapeManger>().ToggleShapeModes();

            CurrentIndex++;

            AllShapesPrefabs[CurrentIndex].ShapePrefab.gameObject.GetComponent<ShapeManger>().ToggleShapeModes();

            TargetVector = new Vector3(CurrentIndex * 25, 0, -12.3f);
            CameraManager.Instance.MoveTo(TargetVector);

            ShowShapeTextuers(CurrentIndex);
            PrvButton.interactable = true;

            // Example with four shapes: moving to index 3 gives 3 > 2, which disables Next.
            if (CurrentIndex > AllShapesPrefabs.Length - 2) {
                NxtButton.interactable = false;
            }
        }
    }

    public void PreviousButton() {

        if (CurrentIndex > 0) {
            // Mirrors NextButton: the old shape is toggled back, the new one toggled in, and
            // Previous is disabled on reaching index 0.
            AllShapesPrefabs[CurrentIndex].ShapePrefab.gameObject.GetComponent<ShapeManger>().ToggleShapeModes();

            CurrentIndex--;

            AllShapesPrefabs[CurrentIndex].ShapePrefab.gameObject.GetComponent<ShapeManger>().ToggleShapeModes();
            TargetVector = new Vector3(CurrentIndex * 25, 0, -12.3f);
            CameraManager.Instance.MoveTo(TargetVector);

            ShowShapeTextuers(CurrentIndex);
            NxtButton.interactable = true;

            if (CurrentIndex == 0) {
                PrvButton.interactable = false;
            }
        }
    }

    public void SelectButton() {
        AppManager.Instance.SetSelectedShape(CurrentIndex);
    }

    public void ShowShapeTextuers(int shapeIndex) {
        for (int x = 0; x < TextuersButtons.Count; x++) {
            // DestroyImmediate removes the old thumbnails from the container before the new ones
            // are added in the same frame, whereas Destroy would wait until the end of the frame.
            DestroyImmediate(TextuersButtons[x].gameObject);
        }

        TextuersButtons.Clear();

        for (int x = 0; x < AllShapesPrefabs[shapeIndex].ShapeTextuers.Count; x++) {
            Image btn = Instantiate(ImageButtonPrefab, Vector3.zero, Quaternion.identity);
            btn.transform.SetParent(TextuersContainer.transform);
            // SetParent keeps the world transform by default, so the scale is reset to one to undo
            // any scaling from the parent.
            btn.transform.localScale = Vector3.one;
            btn.sprite = AllShapesPrefabs[shapeIndex].ShapeTextuers[x];
            TextuersButtons.Add(btn);
        }
    }
}
