/*
 * Drives one item button. SetUpButtonData fills its sprite, name and price and plays the scale-in
 * animation. ButtonClickSetUp then binds it to a TransformHolder and to either a prefab (style 0)
 * or a material (style 1), and marks it selected if that item is already applied. On click,
 * UiManager decides whether the selection goes through, and only then is the bound prefab or
 * material applied with this button's price and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemMenuButtonHolder : MonoBehaviour {

    [Header("Ref To Button")]
    public Image ButtonImg;
    public Image ButttonSelectedImg;
    public Text ButtonTxt;
    public Text PriceTxt;
    [Header("Ref Not Puplic")]

    public int Id;
    public GameObject TransformObj;

    public int ButtonStyle;
    public float ButtonPrice;

    public Sprite ButtonSprite;

    [Header("Ref Not Puplic")]
    private Color SelectedColor;

    public GameObject But_ObjPrefab;
    public Material But_ObjMat;

    private GUIAnim MyAnim;
    private TransformHolder transformHolder;

    /// <summary>
    /// Reads UiManager.Instance here, so UiManager must exist before any button is created. Buttons
    /// start with the gray unselected tint.
    /// </summary>
    private void Awake() {
        MyAnim = gameObject.GetComponent<GUIAnim>();
        SelectedColor = UiManager.Instance.SelectedColor;
        SetButtonSelection(false);
    }

    public void SetUpButtonData(Sprite ItemImg, string ItemName, float itemPrice, int butId, float delayTime) {
        // The sprite is also kept in ButtonSprite so that a click can pass it on to the
        // TransformHolder.
        ButtonImg.sprite = ButtonSprite = ItemImg;
        ButtonTxt.text = ItemName;
        ButtonPrice = itemPrice;
        // Uses the default float formatting plus a pound sign, so 12.5 shows as "12.5 £".
        PriceTxt.text = itemPrice + " £";
        Id = butId;

        SetUpButtonAnimation(delayTime);
    }

    public void ButtonClickSetUp(int butStyle, GameObject transformObj, GameObject targetprefab = null, Material targetMaterail = null) {
        But_ObjPrefab = targetprefab;
        But_ObjMat = targetMaterail;
        ButtonStyle = butStyle;
        Debug.Log("Butt Style " + ButtonStyle);
        TransformObj = transformObj;
        // TransformObj must carry a TransformHolder. OnItemButtonClick uses this cached reference,
        // so ButtonClickSetUp has to run before any click.
        transformHolder = TransformObj.GetComponent<TransformHolder>();

        // Only styles 0 and 1 are handled. Any other style leaves the button unselected and makes
        // clicks do nothing.
        switch (ButtonStyle) {
            case 0:
                if (transformHolder.IsThisItemSelected(ButtonStyle, But_ObjPrefab, null)) {
                    SetButtonAsSelected();
                    // Registers this button with UiManager as the selected button for its Id.
                    UiManager.Instance.SetSelectedItemButtonIndex(Id, gameObject.GetComponent<ItemMenuButtonHolder>());
                }

                break;
            case 1:
                if (transformHolder.IsThisItemSelected(ButtonStyle, null, But_ObjMat)) {
                    SetButtonAsSelected();
                    UiManager.Instance.SetSelectedItemButtonIndex(Id, gameObject.GetComponent<ItemMenuButtonHolder>());
                }
                break;
        }
    }

    public void OnItemButtonClick() {

        // When CheckAndSelect_ItemBut returns false, nothing is applied.
        if (UiManager.Instance.CheckAndSelect_ItemBut(Id)) {
            switch (ButtonStyle) {
                case 0:
                    transformHolder.SetSelectedObj(But_ObjPrefab, ButtonPrice, ButtonSprite);

                    break;
                case 1:
                    transformHolder.SetSelectedObjColor(But_ObjMat, ButtonPrice, ButtonSprite);

                    break;
            }
        }
    }

    public void SetUpButtonAnimation(float delayTime) {
        // The delay is overwritten, not added to, so any staggering comes from the delayTime the
        // caller passes for each button.
        MyAnim.m_ScaleIn.Delay = delayTime;
        MyAnim.MoveIn(GUIAnimSystem.eGUIMove.Self);
    }

    public void SetButtonAsSelected() {
        SetButtonSelection(true);
        ButttonSelectedImg.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
    }

    public void SetButtonAsUnSelected() {
        SetButtonSelection(false);
        ButttonSelectedImg.GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.Self);
    }

    public void SetButtonSelection(bool IsSelected) {
        // An unselected button is tinted gray, not hidden.
        ButttonSelectedImg.color = IsSelected ? SelectedColor : Color.gray;
    }
}
