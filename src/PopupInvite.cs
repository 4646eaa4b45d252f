/*
 * Popup that hides itself after its exit, or, when closed through the shop button, opens the shop
 * instead and restores the default.
 */
using UnityEngine;

public class PopupInvite : Popup {
    bool isEscape = true;
    public void ButtonShop () {
        isDisable = true;
        isEscape = false;
    }
    public override void EndPopup () {
        if (isEscape) {
            gameObject.SetActive(false);
        }
        else {
            isEscape = true;
            if (GameController.main) {
                Controller.main.OpenShop();
            }
        }
    }
}
