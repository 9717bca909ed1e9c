// The host's part, done in code where Unity would load assets and scene files: builds the assets
// once (blank sprites and materials, the part, shape and UI prefabs) and scene 0 (preview) or
// scene 1 (configurator) when the stand-in's SceneManager loads it, wired as the scenes would be.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Assets live in static fields, so they outlive each scene load; each call to Build makes only the
/// scene's own objects anew.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Cache for Asset, keyed by type name and asset name: "Material Steel" and "Sprite Steel" are
    /// two entries, while every Asset&lt;Material&gt;("Steel") call returns the one material.
    /// </summary>
    private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    /// <summary>
    /// Handed to UiManager.SelectedColor in the configurator: full red, 0.6 green, no blue.
    /// </summary>
    private static readonly Color selectedColor = new Color(1f, .6f, 0f);
    /// <summary>
    /// Null until BuildAssets runs; Build uses it to tell whether the assets exist yet.
    /// </summary>
    private static GameObject[] shapes;
    /// <summary>
    /// The six part prefabs, which Shape and Menus pick by index: 0 Door1, 1 Door2, 2 Panel1, 3
    /// Panel2, 4 Wall, 5 Roof.
    /// </summary>
    private static GameObject[] parts;
    /// <summary>
    /// Prefab buttons made once in BuildAssets and handed to the configurator's UiManager and
    /// SubmitPanel.
    /// </summary>
    private static Button mainMenuButton, semiMenuButton, itemButton, reviewRow;
    private static GameObject reviewDetail;

    /// <summary>
    /// The builder the stand-in calls for SceneManager.LoadScene.
    /// </summary>
    public static void Build(int scene) {
        // Checked on each load, so loading scene 1 after scene 0 reuses the assets built the first
        // time.
        if (shapes == null) {
            BuildAssets();
        }
        // Any scene number other than 0 builds the configurator, e.g. Build(1) from
        // AppManager.SetSelectedShape.
        if (scene == 0) {
            Preview();
        }
        else {
            Configurator();
        }
    }

    private static T Asset<T>(string name) where T : Object, new() {
        string key = typeof(T).Name + " " + name;
        // A missing key makes a blank object of type T named after the asset; later calls with the
        // same type and name get that same object, which lets parts and menu items share a
        // material by name.
        if (!assets.ContainsKey(key)) {
            assets[key] = new T { name = name };
        }
        return (T)assets[key];
    }

    private static void BuildAssets() {
        // Parts come first: Shape reads parts[0], parts[2], parts[4] and parts[5], so the shapes
        // must be built after this array.
        parts = new[] { Part("Door1", "Steel", DoorType.Center), Part("Door2", "Steel", DoorType.Left), Part("Panel1", "Steel", null),
                        Part("Panel2", "Steel", null), Part("Wall", "Marble", null), Part("Roof", "White", null) };
        shapes = new[] { Shape("Shape1", ("Marble", 200), ("Wood", 180)), Shape("Shape2", ("Granite", 220), ("Oak", 190)) };

        // Each prefab button below gets its holder component, whose fields point at the button's
        // own children.
        mainMenuButton = UiButton("MainMenuButton", "", null, null);
        MainMenuButtonHolder main = mainMenuButton.gameObject.AddComponent<MainMenuButtonHolder>();
        // GetComponentInChildren runs before any other Text is added, so it finds the child
        // "Label" made by UiButton.
        main.ButtonTxt = mainMenuButton.GetComponentInChildren<Text>();
        main.ButtonImg = Picture("Icon", mainMenuButton.transform);
        main.ButttonSelectedImg = Marker("Selected", mainMenuButton.transform);

        semiMenuButton = UiButton("SemiMenuButton", "", null, null);
        SemiMenuButtonHolder semi = semiMenuButton.gameObject.AddComponent<SemiMenuButtonHolder>();
        semi.ButtonTxt = semiMenuButton.GetComponentInChildren<Text>();
        semi.ButttonSelectedImg = Marker("Selected", semiMenuButton.transform);

        itemButton = UiButton("ItemButton", "", null, null);
        ItemMenuButtonHolder item = itemButton.gameObject.AddComponent<ItemMenuButtonHolder>();
        item.ButtonTxt = itemButton.GetComponentInChildren<Text>();
        // The Price label is added after ButtonTxt is taken, so ButtonTxt stays on "Label".
        item.PriceTxt = Label("Price", "", itemButton.transform);
        item.ButtonImg = Picture("Icon", itemButton.transform);
        item.ButttonSelectedImg = Marker("Selected", itemButton.transform);

        reviewRow = UiButton("ReviewRow", "", null, null);
        SubmitMbutton row = reviewRow.gameObject.AddComponent<SubmitMbutton>();
        row.ButtonName = reviewRow.GetComponentInChildren<Text>();
        row.ButtonPrice = Label("Price", "", reviewRow.transform);
        row.Arrow = Marker("Arrow", reviewRow.transform);

        // One line of the detailed review, with style, name and price texts; it becomes the detail
        // panel's MiniButtonPrefab.
        GameObject line = new GameObject("DetailLine");
        SubmitDbutton lineHolder = line.AddComponent<SubmitDbutton>();
        lineHolder.StyleTxt = Label("Style", "", line.transform);
        lineHolder.NameTxt = Label("Name", "", line.transform);
        lineHolder.PriceTxt = Label("Price", "", line.transform);

        // The detailed review holds two containers, the line prefab above and an image prefab; it
        // already has a GUIAnim from Animated.
        reviewDetail = Animated("ReviewDetail", null);
        SubmitDbutton detail = reviewDetail.AddComponent<SubmitDbutton>();
        detail.ButContainer = Node("Items", reviewDetail.transform);
        detail.ImgContainer = Node("Images", reviewDetail.transform);
        detail.TotalPrice = Label("Total", "", reviewDetail.transform);
        detail.MiniButtonPrefab = line;
        detail.MiniImgButtonPrefab = Picture("DetailImage", null);

        // The four prefab buttons get a GUIAnim and are passed to Player.Prefab, as the parts and
        // shapes are.
        foreach (Button button in new[] { mainMenuButton, semiMenuButton, itemButton, reviewRow }) {
            button.gameObject.AddComponent<GUIAnim>();
            Player.Prefab(button.gameObject);
        }
        // The detail line, the detail panel and its image prefab are passed to Player.Prefab
        // without further components.
        foreach (GameObject asset in new[] { line, reviewDetail, detail.MiniImgButtonPrefab.gameObject }) {
            Player.Prefab(asset);
        }
    }

    /// <summary>
    /// Makes a part prefab wearing the shared material of the given name, e.g. Part("Door1",
    /// "Steel", DoorType.Center) wears Asset&lt;Material&gt;("Steel"), the same object as the Doors
    /// menu's "Steel" colour item.
    /// </summary>
    private static GameObject Part(string name, string material, DoorType? doorType) {
        GameObject part = new GameObject(name);
        MeshRenderer meshRenderer = part.AddComponent<MeshRenderer>();
        meshRenderer.material = Asset<Material>(material);
        // The holder's renderer list has just this one renderer, so GetMat and
        // ChangeComponentColor act on it.
        part.AddComponent<ComponentHolder>().Renderers = new[] { meshRenderer };
        // Only doors get a DoorAnimation: Door1 opens from the centre and Door2 slides from the
        // left, while a null type adds nothing.
        if (doorType != null) {
            part.AddComponent<DoorAnimation>().DoorType = doorType.Value;
        }
        Player.Prefab(part);
        return part;
    }

    /// <summary>
    /// A shape with four slots, in the order of the main menus: door, control panel, wall, roof.
    /// </summary>
    private static GameObject Shape(string name, params (string Name, float Price)[] textures) {
        GameObject shape = new GameObject(name);
        ShapeManger manager = shape.AddComponent<ShapeManger>();
        // The prefab stays in Selected mode; Preview switches its copies to Editor mode.
        manager.currentShapeMode = PreviewMode.Selected;
        manager.V3ModeOne = new Vector3(-90, 90, 0);
        manager.V3ModeTwo = new Vector3(-90, 150, 0);
        // Each slot gets a copy of its default part; the copies, not the slots, go into the
        // container.
        ShapeParts container = manager.Shape_Container.Shape_Container;
        container.Door = Slot(shape, "DoorSlot", ObjType.Door, parts[0], new Vector3(0, 0, 1));
        container.ControlPanel = Slot(shape, "PanelSlot", ObjType.ControlPanel, parts[2], new Vector3(1, 0, .5f));
        container.Body.LeftSideWall = Slot(shape, "WallSlot", ObjType.Body, parts[4], new Vector3(-1, 0, 0));
        container.LightRoof = Slot(shape, "RoofSlot", ObjType.Cell, parts[5], new Vector3(0, 1, 0));
        // The wall copy then wears the shape's first texture, Marble for Shape1 and Granite for
        // Shape2, in place of the Marble material that Part gave it.
        container.Body.LeftSideWall.GetComponent<MeshRenderer>().material = Asset<Material>(textures[0].Name);
        // Slot made the shape's first four children in menu order, so child 0 is DoorSlot and
        // child 3 RoofSlot; this array holds the slots, not the parts.
        manager.Shape_Container.Shape_Tranforms.Shapetransforms = Enumerable.Range(0, 4).Select(x => shape.transform.GetChild(x).gameObject).ToArray();
        manager.BodyContTranforms = new List<GameObject> { container.Body.LeftSideWall, container.Door };
        // Equal names give equal objects through Asset, so Shape1's Marble and Wood are the very
        // sprites and materials of the Walls menu's texture list.
        manager.Shape_Container.Shape_Properties.ShapeMaterails = Textures("Wall Textures", textures);
        Player.Prefab(shape);
        return shape;
    }

    private static GameObject Slot(GameObject shape, string name, ObjType type, GameObject partPrefab, Vector3 position) {
        GameObject slot = Node(name, shape.transform);
        slot.transform.localPosition = position;
        TransformHolder holder = slot.AddComponent<TransformHolder>();
        holder.objtype = type;
        // Instantiate copies the prefab, so changing this part leaves the prefab in parts
        // untouched.
        GameObject part = Object.Instantiate(partPrefab);
        part.transform.SetParent(slot.transform);
        // The Inspector's starting object, a private serialized field.
        typeof(TransformHolder).GetField("selectedObj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(holder, part);
        // Returns the part, which Shape stores in ShapeParts; the slot stays reachable as the
        // part's parent.
        return part;
    }

    /// <summary>
    /// Builds a fresh menu set on each call; the four main menus are added in the order of a
    /// shape's slots: door, control panel, wall, roof.
    /// </summary>
    private static ShapesStuff Menus() {
        ShapesStuff menus = new ShapesStuff();
        menus.MainMenuButtons.Add(Menu("Doors", "Doors", MenuMode.Mode1, MenuStyle.ObjStyle,
            Styles("Door Styles", ("Classic", 100, parts[0]), ("Sliding", 150, parts[1])), Colors("Door Colors", ("Steel", 20), ("Gold", 45))));
        menus.MainMenuButtons.Add(Menu("ControlPanels", "Control Panels", MenuMode.Mode2, MenuStyle.ObjStyle,
            Styles("Panel Styles", ("Buttons", 60, parts[2]), ("Touch", 80, parts[3])), Colors("Panel Colors", ("Steel", 10), ("Black", 15))));
        // Walls has no styles, so its ObjList is empty; its textures are set just after, by index
        // 2.
        menus.MainMenuButtons.Add(Menu("Walls", "Walls", MenuMode.Mode1, MenuStyle.BodyStyle,
            new ObjList(), Colors("Wall Colors", ("White", 30), ("Steel", 35))));
        // Index 2 is Walls, the third menu added; reordering the Add calls would put these
        // textures on another menu.
        menus.MainMenuButtons[2].TextuersMaterailList = Textures("Wall Textures", ("Marble", 200), ("Wood", 180));
        // Roofs has only colours, with an empty style list.
        menus.MainMenuButtons.Add(Menu("Roofs", "Light Roofs", MenuMode.Mode2, MenuStyle.ColorStyle,
            new ObjList(), Colors("Roof Colors", ("White", 25), ("Gold", 40))));
        return menus;
    }

    private static MainMenuButton Menu(string name, string uiName, MenuMode mode, MenuStyle style, ObjList styles, ColorMaterailsList colors) {
        // The menu image is the sprite named after MenuName, e.g. Asset<Sprite>("Doors").
        return new MainMenuButton { MenuName = name, MenuUIName = uiName, MenuImage = Asset<Sprite>(name), MenuMode = mode,
                                    MenuStyle = style, ObjList = styles, ColorMaterailsList = colors };
    }

    private static ObjList Styles(string name, params (string Name, float Price, GameObject Prefab)[] items) {
        ObjList list = new ObjList { MMenuName = name };
        // Each style keeps its part prefab; ComponentHolder.GetComponentData matches a placed part
        // to it by name, e.g. the prefab "Door1" for a placed "Door1(Clone)".
        list.MiniPrefab.AddRange(items.Select(i => new PrefabItem { ItemName = i.Name, ItemPrice = i.Price, ItemSprite = Asset<Sprite>(i.Name), PrefabObjs = i.Prefab }));
        return list;
    }

    private static ColorMaterailsList Colors(string name, params (string Name, float Price)[] items) {
        ColorMaterailsList list = new ColorMaterailsList { MMenuName = name };
        // An item's sprite and material are both looked up by its name, so the "Steel" colour
        // shares the material that Part gave the steel parts.
        list.Color_Materials.AddRange(items.Select(i => new ColorItem { ItemName = i.Name, ItemPrice = i.Price, ItemSprite = Asset<Sprite>(i.Name), ColorMaterial = Asset<Material>(i.Name) }));
        return list;
    }

    private static MiniTextuer_Materails Textures(string name, params (string Name, float Price)[] items) {
        MiniTextuer_Materails list = new MiniTextuer_Materails { MMenuName = name };
        // Used both for the Walls menu and for each shape's own textures; equal names give the
        // same material objects.
        list.Textuers_Materials.AddRange(items.Select(i => new TextuerItem { ItemName = i.Name, ItemPrice = i.Price, ItemSprite = Asset<Sprite>(i.Name), TextuerMaterial = Asset<Material>(i.Name) }));
        return list;
    }

    /// <summary>
    /// Scene 0: the preset shapes in Editor mode, Previous, Next and Select.
    /// </summary>
    private static void Preview() {
        PreviewerManager previewer = new GameObject("PreviewerManager").AddComponent<PreviewerManager>();
        // The preview camera starts at z -12.3, with both mode views at the origin.
        Camera(new Vector3(0, 0, -12.3f), Vector3.zero, Vector3.zero);
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        // The GameManager gets a new menu set and the shape prefabs themselves, not copies.
        game.ShapesProperties = Menus();
        game.AllShapes = shapes.ToList();
        // AppManager's OnEnable keeps only the first instance across loads, so building scene 0
        // again leaves one AppManager.
        new GameObject("AppManager").AddComponent<AppManager>();
        // Each preset shape is copied into the scene in Editor mode while the prefab stays in
        // Selected mode; its thumbnails are the sprites of the copy's own textures, e.g. Marble
        // and Wood for Shape1.
        previewer.AllShapesPrefabs = shapes.Select(shape => {
            ShapeManger copy = Object.Instantiate(shape).GetComponent<ShapeManger>();
            copy.currentShapeMode = PreviewMode.Editor;
            return new ShapeReviwer { ShapePrefab = copy.gameObject, ShapeTextuers = copy.Shape_Container.Shape_Properties.ShapeMaterails.Textuers_Materials.Select(t => t.ItemSprite).ToList() };
        }).ToArray();
        // Scene 0's UI sits under a root named Canvas, so Shell.Show prints no positions for it.
        Transform canvas = Node("Canvas", null).transform;
        previewer.PrvButton = UiButton("Previous", "Previous", canvas, previewer.PreviousButton);
        // While Previous is not interactable, "click Previous" finds no button.
        previewer.PrvButton.interactable = false;
        previewer.NxtButton = UiButton("Next", "Next", canvas, previewer.NextButton);
        // Select is kept in no previewer field; only its listener reaches the previewer.
        UiButton("Select", "Select", canvas, previewer.SelectButton);
        previewer.TextuersContainer = Node("Textures", canvas);
        // The thumbnail prefab is a root object, not under the Canvas.
        previewer.ImageButtonPrefab = Picture("Thumbnail", null);
        Player.Prefab(previewer.ImageButtonPrefab.gameObject);
    }

    /// <summary>
    /// Scene 1: the menus' panels, the panel toggle, Home, Submit and the quote dialog.
    /// </summary>
    private static void Configurator() {
        // The configurator camera starts at its Mode1 view (0, 1, -10); SetUpCameraAnimation(true)
        // moves it to (3, 2, -6), and false moves it back to the start.
        Camera(new Vector3(0, 1, -10), new Vector3(0, 1, -10), new Vector3(3, 2, -6));
        UiManager ui = new GameObject("UiManager").AddComponent<UiManager>();
        ui.SelectedColor = selectedColor;
        // UiManager gets the three prefab buttons made in BuildAssets.
        ui.MainMenuButtonPrefab = mainMenuButton;
        ui.SemiMenuButtonPrefab = semiMenuButton;
        ui.ItemMenuButtonPrefab = itemButton;
        Transform canvas = Node("Canvas", null).transform;
        ui.MainMenuPanel = Animated("MainMenuPanel", canvas);
        ui.MainMenuContainer = Node("MainMenuContainer", ui.MainMenuPanel.transform);
        ui.SemiMenuPanel = Animated("SemiMenuPanel", canvas);
        ui.SemiMenuTitle = Label("Title", "", ui.SemiMenuPanel.transform);
        ui.SemiMenuContainer = Node("Categories", ui.SemiMenuPanel.transform);
        ui.ItemMenuContainer = Node("Items", ui.SemiMenuPanel.transform);
        ui.MainMenuButton = UiButton("MenuToggle", "Menu", canvas, ui.ToggleMainMenu).gameObject;
        // The menu toggle gets its own GUIAnim, so Show prints whether it is in or out.
        ui.MainMenuButton.AddComponent<GUIAnim>();
        UiButton("Home", "Home", canvas, ui.HomeButton);

        // The Submit listener reads panel when clicked, not when added; panel is still null here
        // and is set below, so a click works only once this method has run.
        SubmitPanel panel = null;
        UiButton("Submit", "Submit", canvas, () => panel.SubmitButton());
        GameObject dialog = Node("QuoteDialog", canvas);
        // The quote dialog and all its children start inactive, and Shell.Walk skips inactive
        // objects, so none of its buttons or inputs can be clicked or typed into while it stays
        // off.
        dialog.SetActive(false);
        panel = Animated("SubmitPanel", dialog.transform).AddComponent<SubmitPanel>();
        Transform p = panel.transform;
        // The tabs pass 0 for Review and 1 for Contact; the panel keeps their Image components,
        // not the buttons.
        panel.ReviewBut = UiButton("ReviewTab", "Review", p, () => panel.Review_SubmitBut(0)).GetComponent<Image>();
        panel.SubmitBut = UiButton("SubmitTab", "Contact", p, () => panel.Review_SubmitBut(1)).GetComponent<Image>();
        panel.Review_Panel = Node("ReviewPanel", p);
        panel.Container = Node("Rows", panel.Review_Panel.transform);
        panel.TotalPriceTxt = Label("Total", "", panel.Review_Panel.transform);
        panel.Submit_Panel = Node("ContactPanel", p);
        // One InputField per contact detail, each on a node of that name, so "type Email x" finds
        // the Email field; the array order is Name, Phone, Email, Website.
        panel.AllInputs = new[] { "Name", "Phone", "Email", "Website" }.Select(n => Node(n, panel.Submit_Panel.transform).AddComponent<InputField>()).ToArray();
        panel.ErrorTxt = Label("Error", "", panel.Submit_Panel.transform);
        UiButton("Send", "Send", panel.Submit_Panel.transform, panel.SendButton);
        // The success message is hidden at start and sits beside the two panels, not inside them.
        panel.SuccessPanel = Label("Success", "Your request was sent", p).gameObject;
        panel.SuccessPanel.SetActive(false);
        UiButton("Cancel", "Cancel", p, panel.CancelButton);
        // The review prefabs come from BuildAssets, which Build runs before any scene, so they
        // exist here.
        panel.MainButton = reviewRow;
        panel.DetailedButton = reviewDetail;
    }

    private static void Camera(Vector3 position, Vector3 modeOne, Vector3 modeTwo) {
        // The camera object is named "Main Camera"; the mode views are stored for
        // SetUpCameraAnimation.
        CameraManager cameraManager = new GameObject("Main Camera").AddComponent<CameraManager>();
        cameraManager.transform.position = position;
        cameraManager.V3ModeOne = modeOne;
        cameraManager.V3ModeTwo = modeTwo;
    }

    private static GameObject Node(string name, Transform parent) {
        GameObject node = new GameObject(name);
        // With a null parent the node stays a root, which is how the prefabs are made.
        if (parent != null) {
            node.transform.SetParent(parent);
        }
        return node;
    }

    private static GameObject Animated(string name, Transform parent) {
        GameObject node = Node(name, parent);
        // The GUIAnim lets Show print (in) or (out) for the node.
        node.AddComponent<GUIAnim>();
        return node;
    }

    private static Text Label(string name, string text, Transform parent) {
        // Show prints the text, with its colour unless white; click can match a button by a child
        // Text equal to the command.
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent) {
        return Node(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// A selection mark or arrow: an image that moves in and out.
    /// </summary>
    private static Image Marker(string name, Transform parent) {
        Image marker = Picture(name, parent);
        marker.gameObject.AddComponent<GUIAnim>();
        return marker;
    }

    /// <summary>
    /// A button with an image and a child Text "Label"; click is added as a listener.
    /// </summary>
    private static Button UiButton(string name, string label, Transform parent, UnityAction click) {
        // The label child is always added, even when empty, so every button has a child Text named
        // "Label"; click finds a button by its object name or by this text, e.g. "click Contact"
        // finds SubmitTab.
        GameObject node = Node(name, parent);
        node.AddComponent<Image>();
        Button button = node.AddComponent<Button>();
        Label("Label", label, node.transform);
        // Prefab buttons pass null and get no listener here.
        if (click != null) {
            button.onClick.AddListener(click);
        }
        return button;
    }
}
