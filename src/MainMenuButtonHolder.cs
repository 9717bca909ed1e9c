/*
 * Main menu button view: SetButtonState sets the icon and label. Selecting tints the highlight
 * with UiManager's SelectedColor and slides it in, and unselecting tints it gray and slides it
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButtonHolder : MonoBehaviour {
    public Image ButtonImg;
    public Text ButtonTxt;
    public Image ButttonSelectedImg;

    private Color SelectedColor;

    void Start() {
        // SelectedColor is read in Start, so a selection made before Start runs uses the default
        // all-zero Color, which is transparent black.
        SelectedColor = UiManager.Instance.SelectedColor;
        ButtonSelection(false);
    }

    public void SetButtonState(Sprite img, string txt) {
        ButtonImg.sprite = img;
        ButtonTxt.text = txt;
    }

    public void SetButtonAsSelected() {
        ButtonSelection(true);
        ButttonSelectedImg.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
    }

    public void SetButtonAsUnSelected() {
        ButtonSelection(false);
        ButttonSelectedImg.GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.Self);
    }

    public void ButtonSelection(bool IsSelected) {
        ButttonSelectedImg.color = IsSelected ? SelectedColor : Color.gray;
    }
}
