/*
 * Keeps one GameManager alive across scene loads and pulls shape and accessory names and prices
 * from a remote JSON store into the inspector-configured ShapesProperties and the spawned shape's
 * ShapeManger. Start requests accessory data for every main menu button. When offline it only
 * raises NeedToRefreshData so that a later caller can retry. GetNewShapePrefab spawns the shape
 * chosen through AppManager and hands it to UiManager, while a non-Editor ShapeManger.Start feeds
 * its transforms and body materials back through SetUpShapeProperties and SetUpShapeBody.
 * GetFinalShapeData reads from CurrentShape, so a shape must have been spawned first.
 */
using Proyecto26;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Singleton slot, filled by the first instance to reach OnEnable.
    /// </summary>
    private static GameManager instance = null;

    [Space]
    [Header("Public Stuff")]
    public ShapesStuff ShapesProperties;

    public List<GameObject> AllShapes = new List<GameObject>();

    [Space]
    [Header("Ref Stuff")]
    public ShapeManger CurrentShape;

    [HideInInspector]
    public bool NeedToRefreshData;

    public static GameManager Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// The first enabled GameManager is kept across scene loads, and any later copy destroys its
    /// own GameObject, so Instance keeps pointing at the first one.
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

    private void Awake() {
    }

    private void Start() {
        GetShapeAccessoriesData();

        Debug.Log("Start");
    }

    /// <summary>
    /// Quit App When Back button is hit
    /// </summary>
    private void Update() {
        // Application.Quit has no effect while running inside the Unity editor.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }

    /// <summary>
    /// Instantiates a New Prefab based on the selected index
    /// </summary>
    public void GetNewShapePrefab() {
        // The prefab comes from AppManager's selected index and is spawned at a fixed position and
        // rotation.
        GameObject shape = Instantiate(AllShapes[AppManager.Instance.SelectedShapeIndex], new Vector3(0, 4.5f, -.77f), Quaternion.Euler(new Vector3(-90, 90, 0)));
        ShapeManger shapemanager = shape.gameObject.GetComponent<ShapeManger>();


        // When offline, the shape keeps the names and prices serialized in its prefab and the UI
        // is built at once.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("Dis");
            CurrentShape = shape.gameObject.GetComponent<ShapeManger>();
            UiManager.Instance.StartCreatingUi();
        }
        else {
            // The file name is the instance name up to the first '(', so "Shape1(Clone)" requests
            // Shape1.json.
            RestClient.Get<ShapeProperties>("https://configurator-db.example/Data/Shapes/" + shape.name.Split('(')[0] + ".json").Then(result => {
                Debug.Log(shape.name.Split(' ')[0]);
                // Entries are matched by position, and the loop length comes from the local list,
                // so the response needs at least as many texture entries. Only names and prices
                // are copied, and every other field keeps its prefab value.
                for (int x = 0; x < shapemanager.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials.Count; x++) {
                    shapemanager.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials[x].ItemName = result.ShapeMaterails.Textuers_Materials[x].ItemName;
                    shapemanager.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials[x].ItemPrice = result.ShapeMaterails.Textuers_Materials[x].ItemPrice;
                }

                Debug.Log("Shape Done");
            }).Catch(error => Debug.Log(error.Message));


            // These lines run right after the request is sent, without waiting for the reply, so
            // the UI is built from the prefab values and the callback overwrites the names and
            // prices later.
            CurrentShape = shape.gameObject.GetComponent<ShapeManger>();
            UiManager.Instance.StartCreatingUi();
        }
    }

    //Used For Accessories
    public void SetUpShapeProperties(GameObject[] tempShapeTransform) {
        // Menu button x receives transform x, so tempShapeTransform must hold at least as many
        // entries as MainMenuButtons.
        for (int x = 0; x < ShapesProperties.MainMenuButtons.Count; x++) {
            ShapesProperties.MainMenuButtons[x].MenuTransform = tempShapeTransform[x];
        }
    }

    //Used For Textuers
    public void SetUpShapeBody(MiniTextuer_Materails shapeTextuers) {
        // Always writes to main menu button 2, so MainMenuButtons must hold at least three
        // entries.
        ShapesProperties.MainMenuButtons[2].TextuersMaterailList = shapeTextuers;
    }

    /// <summary>
    /// CurrentShape must already be set by GetNewShapePrefab.
    /// </summary>
    public TypeReviwer GetFinalShapeData() {
        return CurrentShape.SetShapeComponentesResualt();
    }

    /// <summary>
    /// Gets All Shape Accessories From DB
    /// </summary>
    public void GetShapeAccessoriesData() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("Dis");
            // PreviewerManager fetches again on its next Start.
            NeedToRefreshData = true;
        }
        else {
            // Sends one request per main menu button, keyed by its MenuName, and passes the index
            // so that each reply is written back to the same button.
            for (int x = 0; x < ShapesProperties.MainMenuButtons.Count; x++) {
                LoadData(ShapesProperties.MainMenuButtons[x].MenuName, x);
            }

            // Cleared as soon as requests are sent, not when they finish.
            NeedToRefreshData = false;
        }
    }

    /// <summary>
    /// Fetches ShapesAccessories/&lt;name&gt;.json and copies names and prices by position into
    /// three lists of button index: mini prefabs, color materials and texture materials. Each loop
    /// length comes from the local list, so the reply must have at least as many entries in each
    /// list.
    /// </summary>
    public void LoadData(string name, int index) {
        RestClient.Get<MainMenuButton>("https://configurator-db.example/Data/ShapesAccessories/" + name + ".json").Then(result => {
            Debug.Log(result.ColorMaterailsList.Color_Materials[0].ItemPrice);
            for (int x = 0; x < ShapesProperties.MainMenuButtons[index].ObjList.MiniPrefab.Count; x++) {
                ShapesProperties.MainMenuButtons[index].ObjList.MiniPrefab[x].ItemName = result.ObjList.MiniPrefab[x].ItemName;
                ShapesProperties.MainMenuButtons[index].ObjList.MiniPrefab[x].ItemPrice = result.ObjList.MiniPrefab[x].ItemPrice;
            }

            for (int x = 0; x < ShapesProperties.MainMenuButtons[index].ColorMaterailsList.Color_Materials.Count; x++) {
                ShapesProperties.MainMenuButtons[index].ColorMaterailsList.Color_Materials[x].ItemName = result.ColorMaterailsList.Color_Materials[x].ItemName;
                ShapesProperties.MainMenuButtons[index].ColorMaterailsList.Color_Materials[x].ItemPrice = result.ColorMaterailsList.Color_Materials[x].ItemPrice;
            }

            for (int x = 0; x < ShapesProperties.MainMenuButtons[index].TextuersMaterailList.Textuers_Materials.Count; x++) {
                ShapesProperties.MainMenuButtons[index].TextuersMaterailList.Textuers_Materials[x].ItemName = result.TextuersMaterailList.Textuers_Materials[x].ItemName;
                ShapesProperties.MainMenuButtons[index].TextuersMaterailList.Textuers_Materials[x].ItemPrice = result.TextuersMaterailList.Textuers_Materials[x].ItemPrice;
            }

            Debug.Log("Done");
        }).Catch(error => Debug.Log(error.Message));
    }
}
