/*
 * Grows its object from nothing to full size after a delay: the scale rises by 4 per second of
 * frame time, so growth takes about a quarter second, and the last step is clamped to exactly 1.
 */
using System.Collections;
using UnityEngine;

public class StarAppear : MonoBehaviour {
    public void Play (float delay) {
        StartCoroutine(Appear(delay));
    }
    IEnumerator Appear (float delay) {
        Vector2 scale = Vector2.zero;
        transform.localScale = scale;
        yield return new WaitForSeconds(delay);
        while (scale.x < 1) {
            yield return new WaitForSeconds(Time.deltaTime);
            scale.x += Time.deltaTime * 4;
            if (scale.x > 1) {
                scale.x = 1;
            }
            scale.y = scale.x;
            transform.localScale = scale;
        }
    }
}
