/*
 * Detail panel for one review entry. SetDetailedButton creates a text row and an image thumbnail
 * per item and shows the total price. Each row is another SubmitDbutton, filled through
 * SetMiniButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubmitDbutton : MonoBehaviour {

    public GameObject ButContainer;
    public GameObject ImgContainer;

    public GameObject MiniButtonPrefab;
    public Image MiniImgButtonPrefab;

    public Text TotalPrice;

    [Space]
    public Text StyleTxt;
    public Text NameTxt;
    public Text PriceTxt;

    void Start() {
            
    }

    public void SetDetailedButton(ItemReview tmpItemReview) {
        for (int x = 0; x < tmpItemReview.Items.Count; x++) {
            Debug.Log("CCC");
            // The row prefab must carry a SubmitDbutton. Rows and thumbnails go to separate
            // containers in the same order, so row x matches thumbnail x.
            GameObject btn = Instantiate(MiniButtonPrefab);
            Image IMGbtn = Instantiate(MiniImgButtonPrefab);
            btn.transform.SetParent(ButContainer.transform);
            IMGbtn.transform.SetParent(ImgContainer.transform);
            // Scales are reset to one after SetParent so the parent's scale does not carry over.
            btn.transform.localScale = Vector3.one;
            IMGbtn.transform.localScale = Vector3.one;

            btn.gameObject.GetComponent<SubmitDbutton>().
                SetMiniButton(
                tmpItemReview.Items[x].ItemType,
                tmpItemReview.Items[x].ItemName,
                tmpItemReview.Items[x].ItemPrice
                );

            IMGbtn.sprite = tmpItemReview.Items[x].ItemImage;
        }

        // The total comes from ItemReview.GetTotalPrice, not from adding up the rows here.
        TotalPrice.text = tmpItemReview.GetTotalPrice().ToString() + " £";
    }

    public void SetMiniButton(string style, string name, float price) {
        StyleTxt.text = style;
        NameTxt.text = name;
        PriceTxt.text = price.ToString() + " £";
    }
}
