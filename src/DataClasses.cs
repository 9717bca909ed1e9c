using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All main menus of the configurator; GameManager holds it and the database refreshes it.
/// </summary>
[System.Serializable]
public class ShapesStuff {
    public List<MainMenuButton> MainMenuButtons = new List<MainMenuButton>();
}

/// <summary>
/// One main menu: MenuName is also the name of its JSON in the database; MenuTransform is the
/// shape slot the menu's items go to.
/// </summary>
[System.Serializable]
public class MainMenuButton {
    public string MenuName;
    public string MenuUIName;
    public Sprite MenuImage;
    public MenuMode MenuMode;
    public MenuStyle MenuStyle;
    public GameObject MenuTransform;
    public ObjList ObjList = new ObjList();
    public ColorMaterailsList ColorMaterailsList = new ColorMaterailsList();
    public MiniTextuer_Materails TextuersMaterailList = new MiniTextuer_Materails();
}

[System.Serializable]
public class MenuItem {
    public string ItemName;
    public float ItemPrice;
    public Sprite ItemSprite;
}

[System.Serializable]
public class PrefabItem : MenuItem {
    public GameObject PrefabObjs;
}

[System.Serializable]
public class ColorItem : MenuItem {
    public Material ColorMaterial;
}

[System.Serializable]
public class TextuerItem : MenuItem {
    public Material TextuerMaterial;
}

[System.Serializable]
public class ObjList {
    public string MMenuName;
    public List<PrefabItem> MiniPrefab = new List<PrefabItem>();
}

[System.Serializable]
public class ColorMaterailsList {
    public string MMenuName;
    public List<ColorItem> Color_Materials = new List<ColorItem>();
}

[System.Serializable]
public class MiniTextuer_Materails {
    public string MMenuName;
    public List<TextuerItem> Textuers_Materials = new List<TextuerItem>();
}

/// <summary>
/// A shape's own body textures, refreshed from Data/Shapes/&lt;shape&gt;.json.
/// </summary>
[System.Serializable]
public class ShapeProperties {
    public MiniTextuer_Materails ShapeMaterails = new MiniTextuer_Materails();
}

[System.Serializable]
public class ShapeStuff {
    public ShapeParts Shape_Container = new ShapeParts();
    public ShapeProperties Shape_Properties = new ShapeProperties();
    public ShapeTranforms Shape_Tranforms = new ShapeTranforms();
    public TypeReviwer ShapeReviwer = new TypeReviwer();
}

/// <summary>
/// The part currently in each slot of a shape.
/// </summary>
[System.Serializable]
public class ShapeParts {
    public GameObject Door;
    public GameObject Handle;
    public GameObject LightRoof;
    public GameObject ControlPanel;
    public GameObject DoorFrame;
    public ShapeBody Body = new ShapeBody();
}

[System.Serializable]
public class ShapeBody {
    public GameObject LeftSideWall;
}

/// <summary>
/// The slots of a shape, in the order of the main menus.
/// </summary>
[System.Serializable]
public class ShapeTranforms {
    public GameObject[] Shapetransforms = new GameObject[0];
}

/// <summary>
/// A preset shape in the preview scene with its texture thumbnails.
/// </summary>
[System.Serializable]
public class ShapeReviwer {
    public GameObject ShapePrefab;
    public List<Sprite> ShapeTextuers = new List<Sprite>();
}

/// <summary>
/// The review of a whole shape: one ItemReview per part.
/// </summary>
[System.Serializable]
public class TypeReviwer {
    public List<ItemReview> ShapeModels = new List<ItemReview>();

    public float GetShapeTotalPrice() {
        float total = 0;
        for (int x = 0; x < ShapeModels.Count; x++) {
            total += ShapeModels[x].GetTotalPrice();
        }
        return total;
    }
}

/// <summary>
/// The review of one part: its type and the items chosen for it.
/// </summary>
[System.Serializable]
public class ItemReview {
    public string ItemType;
    public List<ReviewItem> Items = new List<ReviewItem>();

    public float GetTotalPrice() {
        float total = 0;
        for (int x = 0; x < Items.Count; x++) {
            total += Items[x].ItemPrice;
        }
        return total;
    }
}

[System.Serializable]
public class ReviewItem {
    public string ItemType;
    public string ItemName;
    public float ItemPrice;
    public Sprite ItemImage;
}

/// <summary>
/// The body of a quote request.
/// </summary>
[System.Serializable]
public class DataToSend {
    public UserData UserData = new UserData();
    public TypeReviwer ShapeReviwer = new TypeReviwer();
}

[System.Serializable]
public class UserData {
    public string UserName;
    public string PhoneNumber;
    public string Email;
    public string Website;
}
