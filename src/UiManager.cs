/*
 * Singleton that builds and runs the three-level customization menu: main category buttons,
 * sub-menu buttons and item buttons. StartCreatingUi reads menu data from GameManager and spawns
 * the main buttons with staggered animations. A main click runs Fill_SemiMenuItems to build the
 * sub-menu, and a sub-menu click runs FillButtonsItems to build the items. CurrentMenuIndex,
 * CurrentCatIndex and CurrentItemIndex track the selection at each level, with -1 meaning none,
 * and ClearPreviousButton unselects buttons and resets these indexes. ResetContainers destroys
 * spawned buttons level by level, so each list stays in step with its index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Ui Manger Move To Almost Of Ui Related Gameobject , holidng It All
/// </summary>
public class UiManager : MonoBehaviour {
    /// <summary>
    /// Set in OnEnable; the last enabled UiManager wins, and Instance is null before any is
    /// enabled.
    /// </summary>
    private static UiManager instance;

    [Header("Public Stuff")]
    [Space]
    public Button               MainMenuButtonPrefab;
    public Button               SemiMenuButtonPrefab;
    public Button               ItemMenuButtonPrefab;
    [Space]

    public GameObject           MainMenuContainer;
    public GameObject           SemiMenuContainer;
    public GameObject           ItemMenuContainer;
    public Text                 SemiMenuTitle;
    [Space]

    public GameObject           MainMenuPanel;
    public GameObject           SemiMenuPanel;
    public GameObject           MainMenuButton;  //Has Animation
    [Space]

    public Color                SelectedColor;
    [SerializeField]
    private bool                IsMenuOpened;
    [SerializeField]
    private Color               StartColor;
    [SerializeField]
    private bool                IsAniButWorking;
    [SerializeField]
    private bool                MainMenuOpend;
    [SerializeField]
    private bool                IsSemiPanelOpened;
    [SerializeField]
    private MainMenuButtonHolder CurrentMain_MButton;           //Main Button Holder
    [SerializeField]
    private SemiMenuButtonHolder CurrentSemi_MButton;           //Semi Menu Holder
    public ItemMenuButtonHolder  CurrentItem_MButton;            //Item Menu Holder
    private ShapesStuff          ShapesProperties;
    private ShapeManger          CurrentShape;
    [Header("Ref Components")]
    private GUIAnim             MM_PanelAnim;                   //Anim To it
    [Header("Ref Components")]
    private GUIAnim             MM_ButtonAnim;                  //Anim To it
    [Header("Ref Components")]
    private GUIAnim             MainMenuPanel_AnimFree;         //Anim To it
    [Header("Ref Components")]
    private GUIAnim             SM_PanelAnim;                   //Anim To it
    [Header("Ref Stuff")]
    [Header("Private Stuff")]
    [Header("Ui Animation Varibles")]
    [Space]
    [SerializeField]
    private float               StartButDelay = 0.2f;
    [SerializeField]
    private float               EndButDelay = 1f;
    [SerializeField]
    private float               IncAnimationRate = 0.2f;
    [SerializeField]
    private float               DesAnimationRate = 1f;

    //UI Stuff
    [Space]
    [SerializeField]
    private List<Button>        MainButtons = new List<Button>();
    [SerializeField]
    private List<Button>        CatButtons = new List<Button>();
    [SerializeField]
    private List<Button>        ItemButtons = new List<Button>();

    [Space]
    [SerializeField]
    private int                 CurrentMenuIndex = -1;
    [SerializeField]
    private int                 CurrentCatIndex = -1;
    [SerializeField]
    private int                 CurrentItemIndex = -1;

    //Get Ref
    public static UiManager Instance {
        get {
            return instance;
        }
    }

    private void OnEnable() {
        // Unity runs OnEnable before Start for the scene's objects, so other scripts can use
        // Instance in their Start.
        instance = this;
    }

    private void Start() {
        // Ask for the starting shape; StartCreatingUi needs GameManager's CurrentShape and
        // ShapesProperties to be set.
        GameManager.Instance.GetNewShapePrefab();
    }

    public void StartCreatingUi() {
        ShapesProperties = GameManager.Instance.ShapesProperties;
        CurrentShape = GameManager.Instance.CurrentShape;
        // The animator references are fetched here, not in Awake, so ToggleMainMenu and
        // Fill_SemiMenuItems need StartCreatingUi to have run first.
        MM_PanelAnim = MainMenuPanel.gameObject.GetComponent<GUIAnim>();
        MM_ButtonAnim = MainMenuButton.gameObject.GetComponent<GUIAnim>();
        SM_PanelAnim = SemiMenuPanel.gameObject.GetComponent<GUIAnim>();
        MM_PanelAnim.MoveIn(GUIAnimSystem.eGUIMove.Self);
        // The first button's out-delay is set so that the last button's out-delay lands on
        // StartButDelay. With 4 buttons and the defaults, EndButDelay = 0.2 + 3 × 1 = 3.2, giving
        // out-delays 3.2, 2.2, 1.2, 0.2 against in-delays 0.2, 0.4, 0.6, 0.8.
        EndButDelay = StartButDelay + ((ShapesProperties.MainMenuButtons.Count - 1 ) * DesAnimationRate);
        // The buttons must exist before FillMainMenuButtons plays their move-in animations.
        InstantiateButtons();
        FillMainMenuButtons();
    }

    //Instantiate Buttons According To Array List
    private void InstantiateButtons() {
        float StartDec = StartButDelay;
        float EndDec = EndButDelay;

        for (int CatIndex = 0; CatIndex < ShapesProperties.MainMenuButtons.Count; CatIndex++) {

            Button Temp = Instantiate(MainMenuButtonPrefab);
            Temp.transform.SetParent(MainMenuContainer.transform);
            Temp.transform.localScale = Vector3.one;
            GUIAnim But_Anim = Temp.gameObject.GetComponentInChildren<GUIAnim>();
            Temp.gameObject.GetComponent<MainMenuButtonHolder>().SetButtonState(ShapesProperties.MainMenuButtons[CatIndex].MenuImage,
                ShapesProperties.MainMenuButtons[CatIndex].MenuUIName);

            But_Anim.m_FadeIn.Delay = But_Anim.m_ScaleIn.Delay = StartDec;
            But_Anim.m_FadeOut.Delay = But_Anim.m_ScaleOut.Delay = EndDec;
           
            // Per-iteration copies, so each listener keeps its own category index and mode instead
            // of the loop's final values.
            int TempI = CatIndex;
            MenuMode TempMode = ShapesProperties.MainMenuButtons[CatIndex].MenuMode;
            Temp.onClick.AddListener(() => { Fill_SemiMenuItems(TempI, TempMode); });
            MainButtons.Add(Temp);
            StartDec += IncAnimationRate;
            EndDec -= DesAnimationRate;
        }
    }

    //Fill Semi Menu
    public void Fill_SemiMenuItems(int CatIndex, MenuMode ButtonMode) {
        // Runs only for a different category or when the panel is closed, so clicking the open
        // category again does nothing.
        if(CurrentMenuIndex != CatIndex || !IsSemiPanelOpened) {
            // The shape is switched to the category's mode before the new menu appears.
            if (!CurrentShape.IsShapeInMode(ButtonMode)) {
                CurrentShape.ToggleShapeModes();
            }

            if (CurrentMenuIndex != -1) {
                // This also resets CurrentCatIndex and CurrentItemIndex, so the first category and
                // item buttons clicked next are not treated as already selected.
                ClearPreviousButton(0, CurrentMenuIndex);
            }
            CurrentMenuIndex = CatIndex;
            MainButtons[CurrentMenuIndex].gameObject.GetComponent<MainMenuButtonHolder>().SetButtonAsSelected();
            SemiMenuTitle.text = string.Empty;
            // Opening is animated only when the panel was closed; an already open panel just gets
            // its contents swapped.
            if (!IsSemiPanelOpened) {
                ToggleMainMenu();
            }
            IsSemiPanelOpened = true;
            // Destroys the old sub-menu and item buttons before the new ones are spawned.
            ResetContainers(2);

            List<string> TempString = new List<string>();
            // The style index handed to FillButtonsItems. ObjStyle gives the buttons [object 0,
            // color 1], BodyStyle gives [texture 2, color 3], and ColorStyle gives only [color 1].
            int TempI = -1;

            //Checking Menu Style
            switch (ShapesProperties.MainMenuButtons[CurrentMenuIndex].MenuStyle) {
                case MenuStyle.ObjStyle:
                    TempString.Add(ShapesProperties.MainMenuButtons[CurrentMenuIndex].ObjList.MMenuName);
                    TempI = 0;
                    break;

                case MenuStyle.BodyStyle:
                    TempString.Add(ShapesProperties.MainMenuButtons[CurrentMenuIndex].TextuersMaterailList.MMenuName);
                    TempI = 2;
                    break;

                default:
                    TempI = 1;
                    break;
            }

            // The color entry is always added, and it comes last.
            TempString.Add(ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.MMenuName);

            for (int x = 0; x < TempString.Count; x++) {
                Button TempBut = Instantiate(SemiMenuButtonPrefab);
                TempBut.transform.SetParent(SemiMenuContainer.transform);
                TempBut.transform.localScale = Vector3.one;
                TempBut.name = TempString[x];
                // The second argument grows by 0.2 per button: 0, 0.2, 0.4, and so on.
                TempBut.gameObject.GetComponent<SemiMenuButtonHolder>().SetButtonState(TempString[x], x * 0.2f);
                int TempStyleIndex = TempI;
                // This position in CatButtons becomes CurrentCatIndex when the button is clicked.
                int TempButtIndex = x;
                TempBut.onClick.AddListener(() => { FillButtonsItems(TempStyleIndex, TempButtIndex); });
                TempI++;
                CatButtons.Add(TempBut);
            }
        }
    }

    //Filling ItemsButtons
    public void FillButtonsItems(int ButStyleIndex, int TempButtIndex) {

        //Check If Pervious Button Is Not Selected
        if (CurrentCatIndex != TempButtIndex) {
            // Removes only the item buttons; the sub-menu buttons stay.
            ResetContainers(1);
            Debug.Log("Prev " + TempButtIndex);

            //UnSelect Prev Button
            if (CurrentCatIndex != -1 && CurrentSemi_MButton != null) {
                // This also resets CurrentItemIndex, so the first item clicked in the new list is
                // not taken as a repeat.
                ClearPreviousButton(1, CurrentCatIndex);
            }

            //Select The Curreint Buttnon 
            CurrentCatIndex = TempButtIndex;
            CurrentSemi_MButton = CatButtons[CurrentCatIndex].gameObject.GetComponent<SemiMenuButtonHolder>();
            Debug.Log("Arr " + CurrentCatIndex);
            CatButtons[CurrentCatIndex].gameObject.GetComponent<SemiMenuButtonHolder>().SetButtonAsSelected();

            Debug.Log("Set But Click " + TempButtIndex);

            // Style 0 and unknown values list prefabs, 1 and 3 list color materials, and 2 lists
            // texture materials.
            switch (ButStyleIndex) {
                case 0: //Prefab
                default:
                    SemiMenuTitle.text = "Chosse Style";
                    for (int x = 0; x < ShapesProperties.MainMenuButtons[CurrentMenuIndex].ObjList.MiniPrefab.Count; x++) {
                        Button TempItemButton = Instantiate(ItemMenuButtonPrefab);
                        TempItemButton.transform.SetParent(ItemMenuContainer.transform);
                        TempItemButton.transform.localScale = Vector3.one;
                        ItemMenuButtonHolder ItemMenuHolder = TempItemButton.gameObject.GetComponent<ItemMenuButtonHolder>();
                        // Since ItemButtons was just cleared, x equals this button's position in
                        // the list; the last argument grows by 0.25 per button.
                        ItemMenuHolder.SetUpButtonData(ShapesProperties.MainMenuButtons[CurrentMenuIndex].ObjList.MiniPrefab[x].ItemSprite,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].ObjList.MiniPrefab[x].ItemName,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].ObjList.MiniPrefab[x].ItemPrice,
                                                        x, x * 0.25f);
                        // The first argument is 0 for a prefab swap and 1 for a material change;
                        // only the matching prefab or material argument is non-null.
                        ItemMenuHolder.ButtonClickSetUp(0, ShapesProperties.MainMenuButtons[CurrentMenuIndex].MenuTransform,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].ObjList.MiniPrefab[x].PrefabObjs, null);
                                                     
                        // ItemMenuHolder is declared inside the loop, so each listener calls its
                        // own button's holder.
                        TempItemButton.onClick.AddListener(() => { ItemMenuHolder.OnItemButtonClick(); });
                        ItemButtons.Add(TempItemButton);
                    }
                    break;

                case 1:
                case 3: //Color Material
                    SemiMenuTitle.text = "Chosse Color";

                    Debug.Log("Set But Click Count " + ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.Color_Materials.Count);
                    for (int x = 0; x < ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.Color_Materials.Count; x++) {
                        Button TempItemButton = Instantiate(ItemMenuButtonPrefab);
                        TempItemButton.transform.SetParent(ItemMenuContainer.transform);
                        TempItemButton.transform.localScale = Vector3.one;
                        ItemMenuButtonHolder ItemMenuHolder = TempItemButton.gameObject.GetComponent<ItemMenuButtonHolder>();
                        ItemMenuHolder.SetUpButtonData(ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.Color_Materials[x].ItemSprite,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.Color_Materials[x].ItemName,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.Color_Materials[x].ItemPrice,
                                                        x, x * 0.25f);
                        ItemMenuHolder.ButtonClickSetUp(1, ShapesProperties.MainMenuButtons[CurrentMenuIndex].MenuTransform, null,
                                                       ShapesProperties.MainMenuButtons[CurrentMenuIndex].ColorMaterailsList.Color_Materials[x].ColorMaterial);

                        TempItemButton.onClick.AddListener(() => { ItemMenuHolder.OnItemButtonClick(); });
                        ItemButtons.Add(TempItemButton);
                    }
                    break;

                case 2: //Textuer Material
                    SemiMenuTitle.text = "Chosse Textuer";
                    for (int x = 0; x < ShapesProperties.MainMenuButtons[CurrentMenuIndex].TextuersMaterailList.Textuers_Materials.Count; x++) {
                        Button TempItemButton = Instantiate(ItemMenuButtonPrefab);
                        TempItemButton.transform.SetParent(ItemMenuContainer.transform);
                        TempItemButton.transform.localScale = Vector3.one;
                        ItemMenuButtonHolder ItemMenuHolder = TempItemButton.gameObject.GetComponent<ItemMenuButtonHolder>();
                        ItemMenuHolder.SetUpButtonData(ShapesProperties.MainMenuButtons[CurrentMenuIndex].TextuersMaterailList.Textuers_Materials[x].ItemSprite,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].TextuersMaterailList.Textuers_Materials[x].ItemName,
                                                        ShapesProperties.MainMenuButtons[CurrentMenuIndex].TextuersMaterailList.Textuers_Materials[x].ItemPrice,
                                                        x, x * 0.25f);
                        ItemMenuHolder.ButtonClickSetUp(1, ShapesProperties.MainMenuButtons[CurrentMenuIndex].MenuTransform, null,
                                                      ShapesProperties.MainMenuButtons[CurrentMenuIndex].TextuersMaterailList.Textuers_Materials[x].TextuerMaterial);

                        TempItemButton.onClick.AddListener(() => { ItemMenuHolder.OnItemButtonClick(); });
                        ItemButtons.Add(TempItemButton);
                    }
                    break;
            }
        }
    }

    //Check & Select ItemButton
    public bool CheckAndSelect_ItemBut(int ButId) {
        // Returns false when the same item is clicked again, and true after a new item is
        // selected.
        if (CurrentItemIndex == ButId) { return false; }

        if (CurrentItemIndex != -1 && CurrentItem_MButton != null) {
            ClearPreviousButton(2, CurrentItemIndex);
        }
        CurrentItemIndex = ButId;
        // ButId must be a valid index into ItemButtons.
        CurrentItem_MButton = ItemButtons[CurrentItemIndex].gameObject.GetComponent<ItemMenuButtonHolder>();
        Debug.Log("Arr_ " + CurrentCatIndex);
        ItemButtons[CurrentItemIndex].gameObject.GetComponent<ItemMenuButtonHolder>().SetButtonAsSelected();
        Debug.Log("Button Id Now " + " : True ");
        return true;
    }

    //Set ItemButton
    public void SetSelectedItemButtonIndex(int butId, ItemMenuButtonHolder buttHolder) {
        // Records the selection without unselecting the previous button or changing any visuals.
        CurrentItem_MButton = buttHolder;
        CurrentItemIndex = butId;
    }

    //Fill Main Menu Buttons
    public void FillMainMenuButtons() {
        // Plays the move-in animation with the delays that InstantiateButtons set.
        for (int x = 0; x < MainButtons.Count; x++) {
            MainButtons[x].gameObject.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
        }
    }

    //TP Button Animation
    public void ToggleMainMenu() {
        if (!IsAniButWorking) {
            // Opening moves the sub-menu panel and main menu button in, and closing moves them
            // out; the flag flips only when not blocked.
            if (!IsSemiPanelOpened) {
                SM_PanelAnim.MoveIn(GUIAnimSystem.eGUIMove.Self);
                MM_ButtonAnim.MoveIn(GUIAnimSystem.eGUIMove.Self);
            }
            else {
                MM_ButtonAnim.MoveOut(GUIAnimSystem.eGUIMove.Self);
                SM_PanelAnim.MoveOut(GUIAnimSystem.eGUIMove.Self);

            }
            IsSemiPanelOpened = !IsSemiPanelOpened;
        }
    }

    /// <summary>
    /// A value of 2 destroys the sub-menu and item buttons, 1 destroys only the item buttons, and
    /// other values do nothing. DestroyImmediate removes them before new buttons are added.
    /// </summary>
    public void ResetContainers(int ResetIndex) {
        if (ResetIndex == 2) {
            for (int x = 0; x < CatButtons.Count; x++) {
                DestroyImmediate(CatButtons[x].gameObject);
            }
            CatButtons.Clear();
        }

        if (ResetIndex == 1 || ResetIndex == 2) {
            for (int x = 0; x < ItemButtons.Count; x++) {
                DestroyImmediate(ItemButtons[x].gameObject);
            }
            ItemButtons.Clear();
        }
    }

    //ButAnimation WAIT Timer
    private IEnumerator WaitForButAnimation(float Sec) {
        yield return new WaitForSeconds(Sec);
        // The only shown place that clears the animation block.
        IsAniButWorking = false;
    }

    private void ClearPreviousButton(int IndextoCheck, int IdtoCheck) {
        switch (IndextoCheck) {
            // Unselects the main button, unless the index is -1, and resets all three indexes.
            case 0:
            default:
                if (IdtoCheck != -1) {
                    MainButtons[IdtoCheck].gameObject.GetComponent<MainMenuButtonHolder>().SetButtonAsUnSelected();
                }
                CurrentMenuIndex = -1;
                CurrentCatIndex = -1;
                CurrentItemIndex = -1;
                break;
            case 1:
                // Unselects the sub-menu button and resets only the item index; CurrentCatIndex is
                // set next by the caller.
                CurrentSemi_MButton.SetButtonAsUnSelected();
                CurrentItemIndex = -1;
                break;
            case 2:
                // Unselects the item button only; CheckAndSelect_ItemBut sets the new index
                // afterwards.
                CurrentItem_MButton.SetButtonAsUnSelected();
                break;
        }
    }

    public void HomeButton() {
        // Reloads the scene at build index 0, which rebuilds the whole menu from scratch.
        SceneManager.LoadScene(0);
    }
}
