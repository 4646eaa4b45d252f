/*
 * Scrolls the stage grid with a finger drag, using the same shared-root scheme as ShopSlider. The
 * first instance restores the saved per-level offset and runs the only drag coroutine. Each
 * instance places and squashes itself in Update. On release, the scroll settles on a multiple of
 * the 160 row height, and it is clamped between 0 and a limit derived from Stage.total.
 */
using System.Collections;
using UnityEngine;

public class StageSlider : MonoBehaviour {
    public  static  float           currentRootPositionY;
    public  static  StageSlider     isActive;
    private         float           currentWithRootPositionY;
    Vector2         position;
    Vector2         scale;
    float           roomToTop;
    public  static  bool            onMove;/* detect if the StageSlider is slide (true) or not (false)*/
    void Start () {
        currentWithRootPositionY = transform.localPosition.y;
        if (!isActive) {/* if this is first StageSlider*/
            isActive = this;
            StartCoroutine(SlideRoot());
        }
        position = transform.localPosition;
        scale = transform.localScale;
    }
    void Update () {
        position.y = currentRootPositionY + currentWithRootPositionY;
        // Full size below 260. The height shrinks to zero at 401, and the item rises half as far.
        // For example, a target of 330.5 gives scale 0.5 and a drawn Y of 295.25.
        if (position.y < 260) {
            scale.y = 1;
            transform.localScale = scale;
            transform.localPosition = position;
        }
        else {
            roomToTop = 401 - position.y;
            if(roomToTop > 0) {
                scale.y = roomToTop / 141f;
                transform.localScale = scale;
            }
            else {
                scale.y = 0;
                transform.localScale = scale;
            }
            position.y = 260 + (141 / 2f) * (1 - scale.y);
            transform.localPosition = position;
        }
    }
    private IEnumerator SlideRoot () {
        // Restores the offset Escape saved for this level. The value is 0 if none was saved.
        currentRootPositionY = PlayerPrefs.GetFloat("StageSlider" + Level.value);
        float speed = 0;
        float firstY = 0;
        float firstRootY = currentRootPositionY;
        float targetY = 0;
        // Limit is 160 per row of five after the first fifteen stages. For example, 30 stages give
        // (15 / 5) × 160 = 480.
        float maxMove = ((Stage.total - 15) / 5) * 160;
        bool first = true;
        while (this) {
            if (Input.GetMouseButton(0)) {
                if (first) {/* if the begin of touch*/
                    first = false;
                    firstY = Input.mousePosition.y;
                    firstRootY = currentRootPositionY - firstY;
                    onMove = false;
                }

                speed = Input.mousePosition.y - firstY;
                firstY += Time.deltaTime * speed * 4;
                currentRootPositionY = firstY + firstRootY;
                if (!onMove) {
                    if (speed > 50f || speed < -50f) {
                        onMove = true;/* solve I can't detect button click after tap sliding*/
                    }
                    else {
                        onMove = false;
                    }
                }
            }
            else {
                if (!first) {/* if the end of touch*/
                    first = true;
                    // Both terms are multiples of 160, and the root settles at firstRootY plus
                    // targetY. The row snap therefore lands on a whole row. For example, with
                    // firstRootY 330 and a release at 250, targetY is 320 − 330 + 320 = 310, so
                    // the root ends at 640.
                    targetY = ((int)((Input.mousePosition.y + 80) / 160) * 160) - firstRootY + ((int)(firstRootY / 160)) * 160;
                    print(targetY);
                    speed = targetY - firstY;
                }
                // Out of range, a continuing throw is cut to 1% per tick and then springs back to
                // maxMove or 0 at 8 per second.
                if(currentRootPositionY > maxMove) {
                    if (speed > 1) {
                        speed *= .01f;
                        firstY += Time.deltaTime * speed * 4;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else {
                        currentRootPositionY += (maxMove - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else if(currentRootPositionY < 0) {
                    if (speed < -1) {
                        speed *= .01f;
                        firstY += Time.deltaTime * speed * 4;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else {
                        currentRootPositionY += (0 - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else {
                    speed = targetY - firstY;
                    firstY += Time.deltaTime * speed * 4;
                    currentRootPositionY = firstY + firstRootY;
                }
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
