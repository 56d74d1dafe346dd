/*
 * Plays the credits as one chained coroutine: images fade out in turn, then the closing texts fade
 * in and out, then it waits for any key or about 15 seconds before fading to black and loading
 * BeginScreen. Each step is awaited through yield return StartCoroutine, so no two fades overlap.
 * FadeImage starts from the image's current alpha, while FadeText always starts fully clear or
 * fully opaque.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Luminosity.IO;

public class CreditImages : MonoBehaviour
{
    public Image FirstImage;
    public Image SecondImage;
    public Image ThirdImage;
    public Image CreditsTextBackground;
    public Image FinalTextBackground;
    public Image FadeScreen;
    public Image BlackFadeScreen;    

    public TextMeshProUGUI FinalTextA;
    public TextMeshProUGUI FinalTextB;
   
    IEnumerator Start()
    {
        // The bool is fadeOut: true moves alpha toward 0, false toward 1.
        yield return StartCoroutine(FadeImage(CreditsTextBackground, true));
        yield return new WaitForSeconds(1);

        yield return StartCoroutine(FadeImage(FirstImage, true));
        yield return new WaitForSeconds(1);

        yield return StartCoroutine(FadeImage(SecondImage, true));
        yield return new WaitForSeconds(1);

        yield return StartCoroutine(FadeImage(ThirdImage, true));
        yield return new WaitForSeconds(2);
        

        yield return StartCoroutine(FadeImage(FinalTextBackground, false));
        yield return StartCoroutine(FadeText(FinalTextA, false));

        yield return new WaitForSeconds(8);

        yield return StartCoroutine(FadeText(FinalTextA, true));
        yield return new WaitForSeconds(2);

        yield return StartCoroutine(FadeText(FinalTextB, false));
        yield return new WaitForSeconds(3);

        
        float exitTimer = 0;
        // Whichever comes first ends the wait, a key press on any frame or 15 seconds of summed
        // frame time.
        while(!UnityEngine.Input.anyKeyDown && exitTimer < 15)
        {
            exitTimer += Time.deltaTime;
            yield return null;
        }

        yield return StartCoroutine(FadeImage(BlackFadeScreen, false));
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("BeginScreen");
    }

    IEnumerator FadeImage(Image targetImage, bool fadeOut)
    {
        float currentAlpha = targetImage.color.a;
        float targetAlpha = fadeOut ? 0 : 1;

        if (fadeOut)
        {
            // Alpha moves by Time.deltaTime per frame, so going from 1 to 0 takes about one
            // second, roughly 60 frames at 60 fps.
            while (currentAlpha > targetAlpha)
            {
                targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, currentAlpha);
                currentAlpha -= Time.deltaTime;
                yield return null;
            }
        }
        else
        {            
            while(currentAlpha < targetAlpha)
            {
                targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b , currentAlpha);
                currentAlpha += Time.deltaTime;
                yield return null;
            }
        }
    }

    IEnumerator FadeText(TextMeshProUGUI targetText, bool fadeOut)
    {
        float currentAlpha = fadeOut ? 1 : 0;
        float targetAlpha = fadeOut ? 0 : 1;

        if (fadeOut)
        {
            while (currentAlpha > targetAlpha)
            {
                // The colour is forced to white, so any tint set on the text is replaced.
                targetText.color = new Color(1, 1, 1, currentAlpha);
                currentAlpha -= Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            while (currentAlpha < targetAlpha)
            {
                targetText.color = new Color(1, 1, 1, currentAlpha);
                currentAlpha += Time.deltaTime;
                yield return null;
            }
        }

        // Sets the exact target after the loop, because the last value written inside the loop
        // stops short of it.
        targetText.color = new Color(1, 1, 1, targetAlpha);
    }
}
