/*
 * Text-only submenu button with the same tint-and-slide selection as the other menu buttons.
 * SetButtonState sets the label and starts its scale-in animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class SemiMenuButtonHolder : MonoBehaviour {

    public Text ButtonTxt;
    public Image ButttonSelectedImg;

    private Color SelectedColor;
    private GUIAnim myAnim;

    private void Awake() {
        myAnim = gameObject.GetComponent<GUIAnim>();
        SelectedColor = UiManager.Instance.SelectedColor;
    }

    public void SetButtonState(string txt, float delayTime) {
        ButtonTxt.text = txt;

        // The delay is added to the existing one and accumulates across calls: starting from 0,
        // two calls with 0.2 give 0.4.
        myAnim.m_ScaleIn.Delay += delayTime;
        myAnim.MoveIn(GUIAnimSystem.eGUIMove.Self);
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
        ButttonSelectedImg.color = IsSelected ? SelectedColor : Color.gray;
    }
}
