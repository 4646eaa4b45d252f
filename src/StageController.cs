/*
 * Builds the stage-select grid for the current level. The saved string for the level has one
 * character per reached stage. Stages within that length are created from the open prefab and
 * given their character. The rest are created from the lock prefab. Escape stores the scroll
 * position so StageSlider can restore it on return.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageController : MonoBehaviour {
    Stage[]     stages;
    public  GameObject      stagePrefab;
    public  GameObject      lockStagePrefab;
    public  Sprite          spriteCurrentStage;
    byte        pointer;
    bool        slideUp;
    bool        slideDown;
    byte        i = 0;
    Vector2     position;
    float       timeBegin;
    bool        isAppear;
    public static  bool     moving;
    float       mousePositionY;
    bool        isUp;
    bool        isDown;
    public  Text            numberStage;
    void Start () {
        stages = new Stage[Stage.total];
        string data = PlayerPrefs.GetString(("lvdmk" + Level.value.ToString()));
        // Shows the string length minus one as the count of cleared stages.
        numberStage.text = (data.Length - 1) + "/" + Stage.total;
        i = 0;
        while (i < stages.Length) {
            GameObject stageObject;
            if (data.Length <= i) {/* if the stage is lock*/
                stageObject = Instantiate(lockStagePrefab, transform);
                stages[i] = stageObject.GetComponent<Stage>();
                stages[i].OnStart(i, ' ');
            }
            else {/* if the stage isn't lock*/
                stageObject = Instantiate(stagePrefab, transform);
                stages[i] = stageObject.GetComponent<Stage>();
                stages[i].OnStart(i, data[i]);
            }
            // Five columns, 130 apart, and rows 160 apart from y 260 downward. For example, stage
            // 7 is in column 2 of row 1, at (0, 100).
            switch (i % 5) {
                case 0: {
                        position.x = -260;
                        break;
                }
                case 1: {
                        position.x = -130;
                        break;
                }
                case 2: {
                        position.x = 0;
                        break;
                }
                case 3: {
                        position.x = 130;
                        break;
                }
                case 4: {
                        position.x = 260;
                        break;
                }
            }
            stages[i].transform.localPosition = new Vector2(position.x, 260 - ((i / 5) * 160));
            i++;
        }
        i = 0;
        // The last reached stage gets the current-stage sprite.
        if (data.Length <= Stage.total) {
            stages[data.Length - 1].GetComponent<Image>().sprite = spriteCurrentStage;
        }
    }
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Escape();
        }
    }
    public void Escape () {
        Controller.main.SoundButton();
        print(StageSlider.currentRootPositionY);
        // Rounds the scroll to a multiple of the 160 row height. For example, 250 gives (330 /
        // 160) = 2, so 320 is saved.
        PlayerPrefs.SetFloat("StageSlider" + Level.value, (int)((StageSlider.currentRootPositionY + 80) / 160) * 160);
        Controller.LoadLevelScene();
    }
}
