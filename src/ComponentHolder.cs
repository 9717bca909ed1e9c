using UnityEngine;

/// <summary>
/// Sits on each shape part: colours its renderers and reviews the part's chosen style and colour
/// or texture with the names and prices GameManager holds.
/// </summary>
public class ComponentHolder : MonoBehaviour {
    [Header("Public Stuff")]
    public ObjType Comptype;
    public MeshRenderer[] Renderers;

    /// <summary>
    /// The material the part wears, read from its first renderer.
    /// </summary>
    public Material GetMat() {
        return Renderers[0].material;
    }

    public void ChangeComponentColor(Material targetMaterial) {
        for (int x = 0; x < Renderers.Length; x++) {
            Renderers[x].material = targetMaterial;
        }
    }

    /// <summary>
    /// Looks the part up in the menu whose MenuTransform is its slot: the style whose prefab it was
    /// made from (by name, without the "(Clone)" suffix) and the colour or texture it wears (by
    /// name, without Unity's " (Instance)" suffix).
    /// </summary>
    public ItemReview GetComponentData() {
        ItemReview review = new ItemReview();
        review.ItemType = Comptype.ToString();
        string styleName = gameObject.name.Split('(')[0];
        string materialName = GetMat().name.Split(' ')[0];

        foreach (MainMenuButton menu in GameManager.Instance.ShapesProperties.MainMenuButtons) {
            if (menu.MenuTransform != transform.parent.gameObject) { continue; }
            foreach (PrefabItem item in menu.ObjList.MiniPrefab) {
                if (item.PrefabObjs.name == styleName) {
                    AddItem(review, menu.ObjList.MMenuName, item);
                }
            }
            foreach (ColorItem item in menu.ColorMaterailsList.Color_Materials) {
                if (item.ColorMaterial.name == materialName) {
                    AddItem(review, menu.ColorMaterailsList.MMenuName, item);
                }
            }
            foreach (TextuerItem item in menu.TextuersMaterailList.Textuers_Materials) {
                if (item.TextuerMaterial.name == materialName) {
                    AddItem(review, menu.TextuersMaterailList.MMenuName, item);
                }
            }
        }
        return review;
    }

    private void AddItem(ItemReview review, string itemType, MenuItem item) {
        review.Items.Add(new ReviewItem { ItemType = itemType, ItemName = item.ItemName, ItemPrice = item.ItemPrice, ItemImage = item.ItemSprite });
    }
}
