/*
 * Scrolls a vertical list of shop items with a finger drag. All instances share one static root
 * offset, and each keeps its own starting Y. The first instance to start becomes isActive and runs
 * the only drag coroutine. Every instance's Update then places itself at root plus its own offset,
 * squashing itself near the top. onMove tells button handlers whether the current press has become
 * a drag.
 */
using System.Collections;
using UnityEngine;

public class ShopSlider : MonoBehaviour {
    /// <summary>
    /// Shared scroll offset written by SlideRoot and read by every instance's Update.
    /// </summary>
    public  static  float           currentRootPositionY;
    public  static  ShopSlider      isActive;
    private         float           currentWithRootPositionY;
    Vector2         position;
    Vector2         scale;
    float           roomToTop;
    public  static  bool            onMove;/* detect if the ShopSlider is slide (true) or not (false)*/
    void Start () {
        currentWithRootPositionY = transform.localPosition.y;
        if (!isActive) {/* if this is first ShopSlider*/
            isActive = this;
            StartCoroutine(SlideRoot());
        }
        position = transform.localPosition;
        scale = transform.localScale;
    }
    void Update () {
        position.y = currentRootPositionY + currentWithRootPositionY;
        // Below 171.1349 the item is drawn at full height. Above it, the height shrinks linearly
        // to zero at 510.9649, which is 339.83 higher. The item then moves up only half as far.
        // For example, a target of 271.1349 gives scale 0.7057 and a drawn Y of 221.13.
        if (position.y < 171.1349f) {
            scale.y = 1;
            transform.localScale = scale;
            transform.localPosition = position;
        }
        else {
            roomToTop = 510.9649f - position.y;
            if (roomToTop > 0) {
                scale.y = roomToTop / 339.83f;
                transform.localScale = scale;
            }
            else {
                scale.y = 0;
                transform.localScale = scale;
            }
            position.y = 171.1349f + 169.915f * (1 - scale.y);
            print(169.915f * (1 - scale.y));
            transform.localPosition = position;
        }
    }
    private IEnumerator SlideRoot () {
        float speed = 0;
        float firstY = 0;
        float firstRootY = 0;
        float targetY = 0;
        bool first = true;
        while (this) {
            // firstY chases the finger at four times the gap per second. The root follows it,
            // giving a smoothed drag.
            if(Input.GetMouseButton(0)) {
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
                    // A lag over 50 pixels marks the press as a drag. The flag is only cleared
                    // when the next press begins, so the release that ends a drag still blocks
                    // buttons.
                    if (speed > 50f || speed < -50f) {
                        onMove = true;
                    }
                }
            }
            else {
                if (!first) {/* if the end of touch*/
                    first = true;
                    targetY = Input.mousePosition.y;
                    speed = targetY - firstY;
                }
                // Past 349.9999 (or below 0), a throw still moving outward is cut to 1% speed on
                // each tick. For example, 300 becomes 3 and then 0.03. After that, the root eases
                // back to the limit at 8 per second.
                if (currentRootPositionY > 349.9999f) {
                    if (speed > 1) {
                        speed *= .01f;
                        firstY += Time.deltaTime * speed * 4;
                        currentRootPositionY = firstY + firstRootY;
                    }
                    else {
                        currentRootPositionY += (349.9999f - currentRootPositionY) * 8 * Time.deltaTime;
                    }
                }
                else if (currentRootPositionY < 0) {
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
                    // Within range after release, the root keeps gliding until firstY reaches the
                    // release point.
                    speed = targetY - firstY;
                    firstY += Time.deltaTime * speed * 4;
                    currentRootPositionY = firstY + firstRootY;
                }
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
