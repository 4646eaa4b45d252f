/*
 * Popup whose tap starts the exit animation, after which the game controller is reset if one
 * exists.
 */
using UnityEngine;

public class PopupFail : Popup {
    public override void EndPopup () {
        if (GameController.main) {
            GameController.main.Reset();
        }
    }
    public override void ClosePopup () {
        Destroy(gameObject);
    }
    public void OnClick () {
        isDisable = true;
    }
}
