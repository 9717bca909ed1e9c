/*
 * Binds one part of a shape (door, handle, roof light, control panel, frame or body wall) to its
 * current scene object and ComponentHolder, and swaps or recolors that part on request. Start
 * finds the parent ShapeManger, and CheckObjType then picks the part's object out of the shape
 * container according to objtype. SetSelectedObj replaces the object with a new prefab instance,
 * animates it and reports it through SaveObjType. IsThisItemSelected compares a menu item with the
 * current object, and GetMyComponentResualt returns the part's review data.
 */
using UnityEngine;

/// <summary>
/// Eliavter Class For Shape Objs (Ex: Cell Shpae, Left Shape ...etc ), Hold Shape Comps Data.
/// </summary>
public class TransformHolder : MonoBehaviour {
    [Header("Public Stuff")]
    public ObjType      objtype;

    [Space]
    [Header("Ref Stuff")]
    [Header("Private Stuff")]
    private ShapeManger      selectedShape;
    [SerializeField]
    private GameObject       selectedObj;
    [SerializeField]
    private Material         selectedMat;
    private ComponentHolder  selectedObjComponent;

    private void Start() {
        // A holder with no starting object stays unbound; SetSelectedObj, SetSelectedObjColor and
        // GetMyComponentResualt then return early.
        if (!selectedObj) { return; }
        selectedShape = gameObject.GetComponentInParent<ShapeManger>();
        selectedObjComponent = selectedObj.gameObject.GetComponent<ComponentHolder>();
        // Sets the starting object's type; CheckObjType then binds the component of the shape's part.
        selectedObjComponent.Comptype = objtype;
        CheckObjType();
    }

    public void SetSelectedObj(GameObject TargetObjPrefab, float itemPrice, Sprite itemSprite) {
        if (!selectedObj) { return; }
        // Destroy is deferred to the end of the frame, but selectedObj points to the new instance
        // right away.
        Destroy(selectedObj.gameObject);
        GameObject newObj = Instantiate(TargetObjPrefab);
        newObj.transform.SetParent(transform);
        // The new part sits at the holder's origin with no rotation, whatever the prefab's own
        // transform holds.
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localEulerAngles = Vector3.zero;
        // Door prefabs play their own animation. Other parts pop in, scaling from 1.2 times their
        // size back to normal over 0.5 seconds.
        if (newObj.GetComponent<DoorAnimation>()) {
            newObj.GetComponent<DoorAnimation>().ApplyDoorAnimation();
        }
        else {
            iTween.ScaleFrom(newObj, newObj.transform.localScale * 1.2f, 0.5f);
        }
        selectedObj = newObj;
        // The shape is told about the new object before its component is rebound.
        selectedShape.SaveObjType(objtype, selectedObj);
        selectedObjComponent = selectedObj.gameObject.GetComponent<ComponentHolder>();
    }

    public void SetSelectedObjColor(Material TargetMaterail, float MatItemPrice, Sprite MatItemSprite) {
        if (!selectedObj) { return; }
        // Parts with a ComponentHolder recolor through it; any other part gets the material
        // directly on its MeshRenderer.
        if (selectedObj.GetComponent<ComponentHolder>())
        {
             selectedObjComponent.ChangeComponentColor(TargetMaterail);
        }
        else
        {
            Debug.Log("APP" + selectedObj.name);
            selectedObj.gameObject.GetComponent <MeshRenderer>().material = TargetMaterail;
        }
        selectedMat = TargetMaterail;
    }

    public void CheckObjType() {
        switch (objtype) {
            case ObjType.Door:
            default:
                // Door is also the fallback for any unlisted value.
                selectedObj = selectedShape.Shape_Container.Shape_Container.Door;
                break;
            case ObjType.Handle:
                selectedObj = selectedShape.Shape_Container.Shape_Container.Handle;
                break;
            case ObjType.Cell:
                selectedObj = selectedShape.Shape_Container.Shape_Container.LightRoof;
                break;
            case ObjType.ControlPanel:
                selectedObj = selectedShape.Shape_Container.Shape_Container.ControlPanel;
                break;
            case ObjType.DoorFrame:
                selectedObj = selectedShape.Shape_Container.Shape_Container.DoorFrame;
                break;
            case ObjType.Body:
                // The body is bound through its left side wall only.
                selectedObj = selectedShape.Shape_Container.Shape_Container.Body.LeftSideWall;
                break;
        }

        // Binds the component of the object just assigned above and reads its material.
        selectedObjComponent = selectedObj.GetComponent<ComponentHolder>();
        // The material read here is what IsThisItemSelected and the review data start from.
        selectedMat = selectedObjComponent.GetMat();
    }

    public bool IsThisItemSelected(int menuStyle, GameObject targetPrefab = null, Material targetMaterail = null) {
        switch (menuStyle) {
            case 0:
            default:
                Debug.Log("Style");
                // Style menus (0 and any unknown value) match by Unity's clone naming; for
                // example, prefab "DoorA" matches the instance "DoorA(Clone)".
                return targetPrefab.name + "(Clone)" == selectedObj.name;
            case 1:
                Debug.Log("Mat ");
                char[] delimiterChars = { ' ' };
                // With a count of 1, Split returns the whole name as its only element, so the
                // check is whether the current material name contains the full item material name.
                string[] Temp = targetMaterail.name.Split(delimiterChars, 1);
                return selectedObj.gameObject.GetComponent<ComponentHolder>().GetMat().name.Contains(Temp[0]);
        }
    }

    public ItemReview GetMyComponentResualt() {
        if (!selectedObj) { return new ItemReview(); }
        // The type is set again before reading, since SetSelectedObj may have bound a new
        // component that never received it.
        selectedObjComponent.Comptype = objtype;
        return selectedObjComponent.GetComponentData();
    }
}
