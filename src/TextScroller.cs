/*
 * Runs a scrolling text sequence. Start fades FadeScreen out, then moves this object toward
 * TargetPosition each frame, and on arrival enables the scene's CreditImages component. Update
 * sets the scroll speed each frame: FastScrollSpeed while any key is held, ScrollSpeed otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class TextScroller : MonoBehaviour
{
    public Transform TargetPosition;
    public Image FadeScreen;

    private RectTransform _transform;
    private float _speed;
    public float ScrollSpeed = 1;
    public float FastScrollSpeed = 2;

    private void Awake()
    {
        _transform = GetComponent<RectTransform>();
    }

    private IEnumerator Start()
    {
        // Yielding on the nested coroutine makes the scroll wait until the fade has finished.
        yield return StartCoroutine(FadeImage(FadeScreen, true));
        StartCoroutine(LerpTextCoroutine());
    }

    private void Update()
    {
        _speed = ScrollSpeed;

        if (Input.anyKey)
        {
            _speed = FastScrollSpeed;
        }
    }

    private IEnumerator LerpTextCoroutine()
    {
        // MoveTowards moves at most speed × deltaTime units per frame without overshooting. The
        // loop stops within 0.01 units, and the object is then snapped exactly onto the target.
        while (Vector3.Distance(transform.position, TargetPosition.position) > .01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, TargetPosition.position, Time.deltaTime * _speed);
            yield return null;
        }

        transform.position = TargetPosition.position;

        FindObjectOfType<CreditImages>().enabled = true;
    }

    private IEnumerator FadeImage(Image targetImage, bool fadeOut)
    {
        // Alpha changes by deltaTime each frame, so a full fade from 1 to 0 takes about one second
        // at any frame rate.
        float currentAlpha = targetImage.color.a;
        float targetAlpha;

        if (fadeOut == true)
            targetAlpha = 0;
        else
            targetAlpha = 1;

        if (fadeOut == true)
        {
            while (currentAlpha > targetAlpha)
            {
                targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, currentAlpha);
                currentAlpha -= Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            while (currentAlpha < targetAlpha)
            {
                targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, currentAlpha);
                currentAlpha += Time.deltaTime;
                yield return null;
            }
        }

        // The loops write the alpha before stepping it, so the target is written last.
        targetImage.color = new Color(targetImage.color.r, targetImage.color.g, targetImage.color.b, targetAlpha);
    }
}
