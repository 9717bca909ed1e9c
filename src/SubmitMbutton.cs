/*
 * Summary button showing a name and a price. Selecting tints the name with UiManager's
 * SelectedColor and slides the arrow out, and unselecting turns the name white and brings the
 * arrow back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubmitMbutton : MonoBehaviour {

    public Text ButtonName;
    public Text ButtonPrice;

    public Image Arrow;

    void Start() {

    }

    public void SetButtonState(string name, float price) {
        ButtonName.text = name;
        ButtonPrice.text = price.ToString() + " £";
    }

    public void SetAsSelected() {
        ButtonName.color = UiManager.Instance.SelectedColor;
        // The arrow moves out when the button is selected and in when it is unselected, the
        // reverse of the other buttons' highlight images.
        Arrow.gameObject.GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.Self);
    }

    public void SetAsUnSelected() {
        ButtonName.color = Color.white;
        Arrow.gameObject.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
    }
}
