/*
 * Animates a popup in and out from one coroutine that each enable starts. Entrance fades the
 * backdrop image up to about 0.85 alpha, then scales the content from zero to full size. Exit,
 * begun once isDisable is set, shrinks the content and then fades the backdrop at twice the
 * entrance rate before calling EndPopup. Subclasses customise the result by overriding the
 * EndPopup and ClosePopup hooks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour {
    public  GameObject  content;
    /// <summary>
    /// isStart requests the entrance animation and isDisable requests the exit. Subclasses set
    /// isDisable from their button handlers.
    /// </summary>
    public  bool        isStart;
    public  bool        isDisable;
    public  RawImage    rImage;
    private void Start () {
        
    }
    /// <summary>
    /// Resetting both flags here makes every re-enable replay the entrance, and each enable starts
    /// a fresh coroutine.
    /// </summary>
    private void OnEnable () {
        isStart = true;
        isDisable = false;
        StartCoroutine(UpdatePopup());
    }
    IEnumerator UpdatePopup () {
        // Begins fully transparent black, since Vector4.zero becomes a Color with zero alpha.
        Vector4 color = Vector4.zero;
        Vector2 scale = Vector2.zero;
        rImage.color = color;
        while (this) {
            if (isStart) {
                content.transform.localScale = scale;
                // At 60 fps each step adds about 0.067 alpha, so this takes roughly 13 frames, and
                // alpha can end slightly above 0.85 because it is not clamped.
                while (color.w < .85f) {
                    yield return new WaitForSeconds(Time.deltaTime);
                    color.w += Time.deltaTime * 4;
                    rImage.color = color;
                }
                while (scale.x < 1) {
                    yield return new WaitForSeconds(Time.deltaTime);
                    scale.x += Time.deltaTime * 4;
                    scale.y = scale.x;
                    // Clamping makes the content settle at exactly full size.
                    if (scale.x > 1) {
                        scale.x = scale.y = 1;
                    }
                    content.transform.localScale = scale;
                }
                isStart = false;
            }
            else if (isDisable) {
                content.transform.localScale = scale;
                // Runs at 8 per second, twice the entrance speed, and shrinks first so the
                // backdrop fades only after the content is gone.
                while (scale.x > 0) {
                    yield return new WaitForSeconds(Time.deltaTime);
                    scale.x -= Time.deltaTime * 8;
                    scale.y = scale.x;
                    if (scale.x < 0) {
                        scale.x = scale.y = 0;
                    }
                    content.transform.localScale = scale;
                }
                while (color.w > 0) {
                    yield return new WaitForSeconds(Time.deltaTime);
                    color.w -= Time.deltaTime * 8;
                    rImage.color = color;
                }
                EndPopup();
            }
            // Waits about one frame between checks of the flags.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ClosePopup();
    }
    public virtual void EndPopup () {

    }
    public virtual void ClosePopup () {

    }
}
