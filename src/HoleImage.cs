/*
 * Animates a screen transition by scaling this transform between MaxSize and minSize, with child 0
 * shown while it runs. Start grows it from minSize. HideScreen shrinks it and then runs a
 * callback. HideAndShowScreen shrinks it, runs the callback, then grows it back. The closing flag
 * makes a hide request ignored while a hide is in progress.
 */
using UnityEngine;
using System.Collections;
using System;

public class HoleImage : MonoBehaviour {

    public float minSize;
    public float MaxSize;
    public float speedHide;
    /// <summary>
    /// Both hide methods set this; HideAndShowScreen clears it after its callback, while HideScreen
    /// leaves it true.
    /// </summary>
    public bool closing;

    private void Start () {
        StartCoroutine (this.ShowScreenProcess ());
    }

    public void LoadScene (int index) {
        this.HideScreen (delegate {
            Application.LoadLevel (index);
        });
    }

    public void HideScreen (Action method) {
        if (!this.closing) {
            this.closing = true;
            // Stops the opening growth or an earlier animation so two coroutines on this object do
            // not both write the scale.
            StopAllCoroutines ();
            StartCoroutine (this.HideScreenProcess (method));
        }
    }

    public void HideAndShowScreen (Action method) {
        if (!this.closing) {
            this.closing = true;
            StopAllCoroutines ();
            StartCoroutine (this.HideAndShowScreenProcess (method));
        }
    }

    private IEnumerator HideAndShowScreenProcess (Action method) {

        bool shrinking = true;
        float size = MaxSize;
        transform.GetChild (0).gameObject.SetActive (true);

        while (shrinking) {

            // Each step moves size a fraction of the remaining gap, so it nears minSize without
            // reaching it: with deltaTime 0.02 and speedHide 5, t is 0.4 and size 10 becomes 6.4.
            // Shrinking runs four times faster than growing.
            size = Mathf.Lerp (size, minSize, Time.deltaTime * speedHide *4);

            transform.localScale = new Vector3 (size, size, size);

            // Lerp never lands exactly on the target, so the loop stops at 1.5 times minSize; with
            // minSize 1 it ends at or below 1.5.
            if (size <= minSize + minSize * 0.5)
                shrinking = false;

            // Resumes on a later frame, giving roughly one step per frame.
            yield return new WaitForSeconds (0.0001f);
        }

        method ();
        closing = false;
        bool growing = true;

        while (growing) {

            size = Mathf.Lerp (size, MaxSize, Time.deltaTime * speedHide);

            transform.localScale = new Vector3 (size, size, size);

            // Growth stops half a minSize short of MaxSize, e.g. 9.5 for MaxSize 10 and minSize 1,
            // and the scale is left there rather than set to MaxSize.
            if (size >= MaxSize - minSize * 0.5)
                growing = false;

            yield return new WaitForSeconds (0.0001f);
        }

        transform.GetChild (0).gameObject.SetActive (false);
    }

    private IEnumerator HideScreenProcess (Action method) {

        bool shrinking = true;
        float size = MaxSize;
        transform.GetChild (0).gameObject.SetActive (true);

        while (shrinking) {

            size = Mathf.Lerp (size, minSize, Time.deltaTime * speedHide * 4);

            transform.localScale = new Vector3 (size, size, size);

            if (size <= minSize + minSize * 0.5)
                shrinking = false;

            yield return new WaitForSeconds (0.0001f);
        }

        // The callback runs while the screen is still covered, and closing stays true afterwards.
        method ();
    }

    private IEnumerator ShowScreenProcess () {

        float size = minSize;
        bool growing = true;
        transform.GetChild (0).gameObject.SetActive (true);

        while (growing) {

            size = Mathf.Lerp (size, MaxSize, Time.deltaTime * speedHide);

            transform.localScale = new Vector3 (size, size, size);

            if (size >= MaxSize - minSize * 0.5)
                growing = false;

            yield return new WaitForSeconds (0.0001f);
        }

        transform.GetChild (0).gameObject.SetActive (false);
    }
}
