/*
 * Animates a medal preview. Clicking a medal copies its sprite to a shared zoom image and tweens
 * that image from the medal's position and scale to a fixed spot at 2x scale; closing tweens it
 * back and then hides it. lastZoomPos holds the image's resting spot, and lastClickedMedal ties a
 * close to the medal that opened it, so onMedalZoomClose needs an earlier onMedalClick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class zoomOnClick : MonoBehaviour
{
    private Button lastClickedMedal;
    public GameObject medalZoom;
    public GameObject activateTalent;
    private Vector3 lastZoomPos;

    public void onMedalClick(Button medal)
    {
        // The zoom image's home spot is read only while it is hidden, as a tween in progress has
        // moved it.
        if (!medalZoom.activeSelf)
        {
            lastZoomPos = medalZoom.transform.position;
        }
        medalZoom.SetActive(true);
        Vector3 lastMedalPos = medal.transform.position;
        lastClickedMedal = medal;
        Vector3 zoomPos = lastZoomPos;
        Vector3 medalScale = medal.transform.localScale;
        Vector3 scaleZoomMedal = new Vector3(2f, 2f, 1f);
        medalZoom.GetComponent<Image>().sprite = medal.GetComponent<Image>().sprite;
        StartCoroutine(MoveZoomMedalToPosition(medal, lastMedalPos, zoomPos, medalScale, scaleZoomMedal, 0));
    }

    public void onMedalZoomClose(Button zoomclose)
    {
        // The close button stays disabled for the whole tween and is re-enabled only at its end,
        // so it cannot start a second close after lastClickedMedal has become null.
        zoomclose.enabled = false;
        Vector3 medalPos = lastClickedMedal.transform.position;
        Vector3 zoomPos = medalZoom.transform.position;
        Vector3 medalScale = lastClickedMedal.transform.localScale;
        Vector3 scaleZoomMedal = new Vector3(2f, 2f, 1f);
        StartCoroutine(MoveZoomMedalToPosition(zoomclose, zoomPos, medalPos, scaleZoomMedal, medalScale, 1));
        lastClickedMedal = null;
    }

    IEnumerator MoveZoomMedalToPosition(Button zoomclose, Vector3 medalPos, Vector3 zoomPos, Vector3 medalScale, Vector3 targetScale, int active)
    {
        float t = 0;
        while (t < 1)
        {
            // t grows by deltaTime/0.5 each frame, so each tween lasts about 0.5 s. t may pass 1
            // on the last frame, which Lerp clamps.
            t += Time.deltaTime / 0.5f;
            medalZoom.transform.position = Vector3.Lerp(medalPos, zoomPos, t);
            medalZoom.transform.localScale = Vector3.Lerp(medalScale, targetScale, t);
            yield return null;
        }
        // Only the closing tween (active 1) puts the image back at its resting spot and hides it;
        // an opening tween leaves it shown at the zoom spot.
        if (active > 0)
        {
            medalZoom.transform.position = lastZoomPos;
            medalZoom.SetActive(false);
            zoomclose.enabled = true;
        }
    }
}
