/*
 * Popup that destroys its parent object once its exit animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupRate : Popup {
    public GameObject   parent;
    public override void EndPopup () {
        Destroy(parent);
    }
}
