/*
 * Fades a full-screen black Image in and out and runs the death sequence. Awake moves the mixer to
 * the default snapshot and fades the screen open. triggerDeath fades it closed, moves the mixer to
 * the death snapshot over five seconds, plays the given clip and reloads scene 0 once the clip's
 * length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class BlackoutControler : MonoBehaviour
{
    public Image blackoutImage;
    public float fadeInSpeed = 1.0f;
    public float fadeOutSpeed = 1.0f;
    public AudioMixerSnapshot deadsnapshot;
    public AudioMixerSnapshot defaultSnapshot;
    public AudioSource deathsource;
    public float audioFadeOutSpeed = 5.0f;

    void Awake()
    {
        defaultSnapshot.TransitionTo(.1f);
        blackoutImage.enabled = true;
        StartCoroutine(FadeOpen());
    }

    public IEnumerator FadeOpen()
    {
        // Alpha steps by 0.1 every 0.1 × fadeInSpeed seconds, so at speed 1 the fade takes about a
        // second; the later assignment pins the exact end value.
        for (float i = 1; i >= 0; i -= 0.1f)
        {
            blackoutImage.color = new Color(0f, 0f, 0f, i);

            yield return new WaitForSeconds(.1f * fadeInSpeed);
        }

        blackoutImage.color = new Color(0f, 0f, 0f, 0f);
        blackoutImage.enabled = false;
    }

    public IEnumerator FadeClose()
    {
        blackoutImage.enabled = true;
        for (float i = 0; i <= 1; i += 0.1f)
        {
            blackoutImage.color = new Color(0f, 0f, 0f, i);
            yield return new WaitForSeconds(.1f * fadeOutSpeed);
        }

        blackoutImage.color = new Color(0f, 0f, 0f, 1f);
    }

    public void triggerDeath(AudioClip deathclip)
    {
        StartCoroutine(FadeClose());
        deadsnapshot.TransitionTo(5f);
        deathsource.clip = deathclip;
        deathsource.Play();
        Invoke("loadscene", deathclip.length);

    }

    void loadscene()
    {
        SceneManager.LoadScene(0);
    }
}
