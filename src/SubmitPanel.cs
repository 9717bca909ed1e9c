/*
 * Runs the review-and-submit panel. SubmitButton opens it, takes the final shape data from
 * GameManager and spawns one animated summary button per shape model, then shows the total price.
 * Clicking a summary button replaces the single detail button with a new one placed just below it.
 * SendButton checks the contact inputs, fills the serialized DataToSend and posts it with
 * RestClient. On success a panel shows for five seconds, and then CancelButton clears the inputs,
 * the models, the spawned buttons and the selection so the next SubmitButton starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using Proyecto26;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Summary Class For Submit Panel Data .
/// </summary>
public class SubmitPanel : MonoBehaviour {
    [Space]
    [Header("Public Stuff")]
    public GameObject       Container;
    public Button           MainButton;
    public GameObject       DetailedButton;

    [Space]
    public InputField[]     AllInputs;
    public Text             ErrorTxt;
    public GameObject       SuccessPanel;
    [Space]
    public Text             TotalPriceTxt;

    [Space]
    public GameObject       Review_Panel;
    public Image            ReviewBut;
    public GameObject       Submit_Panel;
    public Image            SubmitBut;

    [Space]
    [SerializeField]
    private DataToSend      datatosend;
    /// <summary>
    /// Only CheckInputs writes this, and SendButton reads it right after calling CheckInputs.
    /// </summary>
    private bool            IsPostReady;

    private GameObject      CurrentDetailedButton;
    private GUIAnim         SubPanelAnim;
    private GUIAnim         ReviewButAnim;
    private GUIAnim         SubmitButAnim;
    private TypeReviwer     shapeReviwer;

    [Header("Ui Animation Varibles")]
    [Space]
    [SerializeField]
    private float           StartButDelay = 0.2f;
    [SerializeField]
    private float           EndButDelay = 1f;
    [SerializeField]
    private float           IncAnimationRate = 0.2f;
    [SerializeField]
    private float           DesAnimationRate = 1f;
    /// <summary>
    /// Index of the summary button whose detail is open, or -1 when none is open; CancelButton
    /// resets it to -1.
    /// </summary>
    private int             currentIndex = -1;

    /// <summary>
    /// Filled in ShapeModels order, so button x belongs to ShapeModels[x]; ShowDetailedButton
    /// relies on this.
    /// </summary>
    private List<Button>    MainButtons = new List<Button>();



    private void Awake() {
        SubPanelAnim = gameObject.GetComponent<GUIAnim>();
    }

    public void SubmitButton() {
        // Every opening starts on the review tab.
        Review_SubmitBut(0);
        transform.parent.gameObject.SetActive(true);
        SubPanelAnim.MoveIn(GUIAnimSystem.eGUIMove.Self);
        // Must be fetched before GenrateUi, which reads ShapeModels and the total price from it.
        shapeReviwer = GameManager.Instance.GetFinalShapeData();
        GenrateUi();
    }

    private void GenrateUi() {
        Debug.Log("SSSSSS");
        // Staggered delays: with the default values, button 0 gets an in-delay of 0.2 and an
        // out-delay of 1, and button 1 gets 0.4 and 0. Each further button gets 0.2 more in and 1
        // less out.
        float StartDec = StartButDelay;
        float EndDec = EndButDelay;

        for (int x = 0; x < shapeReviwer.ShapeModels.Count; x++) {
            Button Temp = Instantiate(MainButton);
            Temp.transform.SetParent(Container.transform);
            // SetParent keeps world scale by default, so local scale is forced back to one under
            // the container.
            Temp.transform.localScale = Vector3.one;
            GUIAnim But_Anim = Temp.gameObject.GetComponentInChildren<GUIAnim>();
            Debug.Log("SSSS1SS");
            Temp.gameObject.GetComponent<SubmitMbutton>().SetButtonState(shapeReviwer.ShapeModels[x].ItemType, shapeReviwer.ShapeModels[x].GetTotalPrice());

            But_Anim.m_FadeIn.Delay = But_Anim.m_ScaleIn.Delay = StartDec;
            But_Anim.m_FadeOut.Delay = But_Anim.m_ScaleOut.Delay = EndDec;
         
            Temp.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
            // A for-loop variable is shared across iterations, so a copy is made for each
            // listener; without it every button would report the final value of x.
            int TempI = x;
            Temp.onClick.AddListener(() => { ShowDetailedButton(TempI); });
            MainButtons.Add(Temp);
            StartDec += IncAnimationRate;
            EndDec -= DesAnimationRate;
        }
        TotalPriceTxt.text = shapeReviwer.GetShapeTotalPrice() + " £";
    }

    private void ShowDetailedButton(int buttonIndex) {
        // Clicking the summary button whose detail is already open does nothing.
        if (currentIndex == buttonIndex) { return; }
        if (CurrentDetailedButton)
        {
            // Destroyed at once rather than at frame end, so it no longer counts among the
            // container's children when the new detail button's sibling index is set.
            DestroyImmediate(CurrentDetailedButton);
            MainButtons[currentIndex].GetComponent<SubmitMbutton>().SetAsUnSelected();
        }
        MainButtons[buttonIndex].GetComponent<SubmitMbutton>().SetAsSelected();
        GameObject temp = Instantiate(DetailedButton);
        temp.transform.SetParent(Container.transform);
        temp.transform.localScale = Vector3.one;
        temp.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
        // When the summary buttons are the container's children in creation order, buttonIndex + 1
        // puts the detail right below its own button; for example, clicking button 2 puts it at
        // child index 3.
        temp.transform.SetSiblingIndex(buttonIndex + 1);
        CurrentDetailedButton = temp;
        temp.gameObject.GetComponent<SubmitDbutton>().SetDetailedButton(shapeReviwer.ShapeModels[buttonIndex]);
        // Recorded last so the next click can unselect this button and ignore repeat clicks.
        currentIndex = buttonIndex;
    }

    public void CancelButton() {
        for (int x = 0; x < AllInputs.Length; x++) {
            AllInputs[x].text = string.Empty;
        }
        transform.parent.gameObject.SetActive(false);
        // Emptying the model list and the button list together keeps MainButtons in step with
        // ShapeModels for the next GenrateUi.
        shapeReviwer.ShapeModels.Clear();
        currentIndex = -1;
        for (int x = 0; x < MainButtons.Count; x++) {
            DestroyImmediate(MainButtons[x].gameObject);
        }
        MainButtons.Clear();
        if (CurrentDetailedButton) {
            DestroyImmediate(CurrentDetailedButton);
        }
    }

    /// <summary>
    /// Index 0 shows the review panel, and any other value shows the submit panel. The active tab's
    /// image takes UiManager's SelectedColor and the other turns white.
    /// </summary>
    public void Review_SubmitBut(int index) {
        if (index == 0) {
            Review_Panel.gameObject.SetActive(true);
            Submit_Panel.gameObject.SetActive(false);
            ReviewBut.color = UiManager.Instance.SelectedColor;
            SubmitBut.color = Color.white;
        }
        else {
            Review_Panel.gameObject.SetActive(false);
            Submit_Panel.gameObject.SetActive(true);
            SubmitBut.color = UiManager.Instance.SelectedColor;
            ReviewBut.color = Color.white;
        }
    }

    /// <summary>
    /// Posts the contact details and configuration; once the post succeeds, shows the success panel
    /// and resets, and if it fails, shows the connection error.
    /// </summary>
    public void SendButton() {
        // The error text is always overwritten, so a passing check also clears an old message.
        ErrorTxt.text = CheckInputs();
        if (!IsPostReady) { return; }
        Debug.Log("pASS");
        datatosend.UserData.UserName = AllInputs[0].text;
        datatosend.UserData.PhoneNumber = AllInputs[1].text;
        datatosend.UserData.Email = AllInputs[2].text;
        datatosend.UserData.Website = AllInputs[3].text;
        // The posted reviewer comes from the current shape's container, not from the shapeReviwer
        // fetched in SubmitButton.
        datatosend.ShapeReviwer = GameManager.Instance.CurrentShape.Shape_Container.ShapeReviwer;
        // A device with no network at all is caught here; a request that fails shows the same error.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Dis");
            ErrorTxt.text = "Connection Error, Can't Send Your Request";
            return;
        }
        // The post runs asynchronously. Then or Catch runs later, and only success starts the
        // panel coroutine.
        RestClient.Post("https://elevator-requests.example/Requestes.json", datatosend).Then(response => {
            StartCoroutine(ShowPaneel());
        }).Catch(error => {
            ErrorTxt.text = "Connection Error, Can't Send Your Request";
        });
    }

    private IEnumerator ShowPaneel() {
        SuccessPanel.gameObject.SetActive(true);
        // The success panel stays up for five seconds before the panel is reset.
        yield return new WaitForSeconds(5f);
        SuccessPanel.gameObject.SetActive(false);
        CancelButton();
    }

    private string CheckInputs() {
        IsPostReady = false;
        // The bound Length - 1 skips the last input; with four inputs, only indexes 0 to 2 are
        // required, and the Website field may be empty.
        for (int x = 0; x < AllInputs.Length - 1; x++) {
            if (string.IsNullOrEmpty(AllInputs[x].text)) {
                // The message names the first empty field by its GameObject name and stops there.
                return "Please Check " + AllInputs[x].name + "Field";
            }
        }
        IsPostReady = true;
        return string.Empty;
    }
}
