/*
 * Plays a win panel that drops in, bounces and settles, starting a star animation for each earned
 * star. The panel then waits for a tap, springs away upward, and asks the game controller for the
 * next stage. One coroutine drives every phase, moving content through localPosition and waiting
 * about one frame per step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupWin : MonoBehaviour {
    public  GameObject      content;
    public  bool            isStart;
    public  bool            isDisable;
    public  RawImage        rImage;
    public  StarAppear[]    starsAppear;
    /// <summary>
    /// Star count to show, set before the popup is enabled. It must not exceed the length of
    /// starsAppear.
    /// </summary>
    public  static  byte    starRate;
    private void Start () {
        
    }
    private void OnEnable () {
        isStart = true;
        isDisable = false;
        StartCoroutine(UpdatePopup());
    }
    IEnumerator UpdatePopup () {
        for (byte a = 0; a < starRate; a++) {
            // Each star starts 0.1 s after the previous one, so three stars begin at 0, 0.1 and
            // 0.2.
            starsAppear[a].Play(a * 0.1f);
        }
        Vector2 position = new Vector2(0, 1000);
        float speed = 8000;
        // Falls from 1000 at 8000 units per second until it passes the resting height of 78.
        while (position.y > 78) {
            yield return new WaitForSeconds(Time.deltaTime);
            position.y -= Time.deltaTime * speed;
            content.transform.localPosition = position;
        }
        // Decelerating at 120000 per second squared from 8000 takes about 0.067 s and carries the
        // panel roughly 267 units further down, below zero.
        while (speed > 0) {
            yield return new WaitForSeconds(Time.deltaTime);
            speed -= Time.deltaTime * 120000;
            if (speed < 0) {
                speed = 0;
            }
            position.y -= Time.deltaTime * speed;
            content.transform.localPosition = position;
        }
        // Accelerates back up until it reaches zero, which is the bounce.
        while (position.y < 0) {
            yield return new WaitForSeconds(Time.deltaTime);
            speed += Time.deltaTime * 120000;
            position.y += Time.deltaTime * speed;
            content.transform.localPosition = position;
        }
        position.y = 0;
        content.transform.localPosition = position;
        while (position.y < 78) {
            yield return new WaitForSeconds(Time.deltaTime);
            // Each frame covers 80% of the remaining gap. The tiny added term lets the gap go
            // negative, so the loop ends.
            speed = (78 - position.y) * .8f + Time.deltaTime * .01f;
            position.y += speed;
            content.transform.localPosition = position;
        }
        position.y = 78;
        content.transform.localPosition = position;
        // Polls every 0.1 s until OnClick sets isDisable.
        while (!isDisable) {
            yield return new WaitForSeconds(.1f);
        }
        // The exit starts with a short downward dip, from 6000 decelerating at 90000 per second
        // squared.
        speed = 6000;
        while (speed > 0) {
            yield return new WaitForSeconds(Time.deltaTime);
            speed -= Time.deltaTime * 90000;
            position.y -= Time.deltaTime * speed;
            content.transform.localPosition = position;
        }
        speed = 0;
        position.y += Time.deltaTime * speed;
        content.transform.localPosition = position;
        // Accelerates upward and is capped at 9000.
        while (speed < 9000) {
            yield return new WaitForSeconds(Time.deltaTime);
            speed += Time.deltaTime * 200000;
            if (speed > 9000) {
                speed = 9000;
            }
            position.y += Time.deltaTime * speed;
            content.transform.localPosition = position;
        }
        // Keeps rising until the panel is off screen at 3000, then moves to the next stage.
        while (position.y < 3000) {
            yield return new WaitForSeconds(Time.deltaTime);
            position.y += Time.deltaTime * speed;
            content.transform.localPosition = position;
        }
        EndPopup();
    }
    public void EndPopup () {
        if (GameController.main) {
            GameController.main.NextStage();
        }
    }
    public void ClosePopup () {
        Destroy(gameObject);
    }
    public void OnClick () {
        isDisable = true;
    }
}
