/*
 * Stage button for the stage list: OnStart labels it and dims unearned stars, and OnClick records
 * the chosen stage and slider position and then loads gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour {
    public          byte        stage;
    public          Image       star1;
    public          Image       star2;
    public          Image       star3;
    public  static  byte        total;
    /// <summary>
    /// Selected stage index, read elsewhere once gameplay loads.
    /// </summary>
    public  static  byte        value = 1;
    public void OnStart (byte stage, char star) {
        this.stage = stage;
        // Characters '0' to '2' dim the unearned stars; any other character, such as '3', leaves
        // all three untouched.
        switch (star) {
            case '0': {
                star1.color = star2.color = star3.color = Controller.main.colorDark;
                break;
            }
            case '1': {
                star2.color = star3.color = Controller.main.colorDark;
                break;
            }
            case '2' : {
                star3.color = Controller.main.colorDark; 
                break;
            }
        }
        if (GetComponentInChildren<Text>()) {
            // Shows a 1-based number, so stage 0 reads "1".
            GetComponentInChildren<Text>().text = (stage + 1).ToString();
        }
    }
    public void OnClick () {
        // Ignores taps while the slider is still moving.
        if (!StageSlider.onMove) {
            Controller.main.SoundButton();
            Controller.main.SoundButton();
            value = stage;
            // Snaps the slider offset to a multiple of 160 and saves it per level: for example,
            // 250 gives (330/160) truncated to 2, stored as 320.
            PlayerPrefs.SetFloat("StageSlider" + Level.value, (int)((StageSlider.currentRootPositionY + 80) / 160) * 160);
            Controller.LoadGamePlayScene();
        }
    }
    private void Update () {
        
    }
}
