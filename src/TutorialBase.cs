/*
 * Provides the shared flow for the tutorials. Setup places the player at the start point and
 * centres the camera. ShowTextCoroutine pages through a parent's child texts, one key press per
 * page. FadeAndBackToHome fades to black, runs FinishTutorial, fades back and then destroys the
 * tutorial object. Subclasses must set _playerTransform before calling Setup. StopPlayer ends any
 * dash, freezes the body and stops shooting and movement input, but leaves the input handler
 * enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Luminosity.IO;

public class TutorialBase : MonoBehaviour
{
    public Transform PlayerInitialPosition;
    protected Transform _playerTransform;
    Image _fadeScreen;

    public virtual void Setup()
    {
        _playerTransform.position = PlayerInitialPosition.position;
        _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
        Camera.main.GetComponent<CameraBahaviour>().ForceCameraCentralization(_playerTransform.position);
    }

    protected IEnumerator ShowTextCoroutine(Transform textsParent)
    {
        //show UI
        Singleton<TutorialManager>.Instance.GeneralPanel.SetActive(true);

        int textsCount = textsParent.childCount;
        int currentTextNumber = 0;
        // A parent with no children skips the loop and only toggles the panel and input.
        while (currentTextNumber < textsCount)
        {
            //player cannot move
            Singleton<InputHandler>.Instance.enabled = false;

            //deactivate previews text
            if (currentTextNumber > 0)
            {
                textsParent.GetChild(currentTextNumber - 1).gameObject.SetActive(false);
            }

            textsParent.GetChild(currentTextNumber).gameObject.SetActive(true);
            // Keys are ignored for half a second, so a key that closed the previous page and is
            // released within that time does not also close this one.
            yield return new WaitForSeconds(.5f);

            while (!InputManager.anyKey)
            {
                yield return null;
            }

            textsParent.GetChild(currentTextNumber).gameObject.SetActive(false);
            currentTextNumber++;
        }

        //hide UI
        Singleton<TutorialManager>.Instance.GeneralPanel.SetActive(false);

        //player can move
        Singleton<InputHandler>.Instance.enabled = true;
    }

    protected IEnumerator FadeAndBackToHome()
    {
        //player cannot move
        Singleton<InputHandler>.Instance.enabled = false;
        float alpha = _fadeScreen.color.a;
        // Alpha rises by deltaTime, so a fade from clear takes about one second; starting from a
        // partly faded screen shortens it.
        while (alpha < 1)
        {
            alpha += Time.deltaTime;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
        // FinishTutorial runs while the screen is fully black, which hides the move back home.
        FinishTutorial();
        while (alpha > 0)
        {
            alpha -= Time.deltaTime;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        // The object is destroyed only after the fade back ends, since this object's coroutines
        // stop along with it.
        Destroy(this.gameObject);
    }

    protected virtual void FinishTutorial()
    {
        //destroy all instantiaded objects from tutorial
        Singleton<ObjectPool>.Instance.CollectAllPoolObjects();

        Singleton<TutorialManager>.Instance.BringPlayerToHome();
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = false;
    }

    protected void StopPlayer()
    {
        //player can not move
        Singleton<InputHandler>.Instance.GetComponent<PlayerManager>().EntityAttacks.DashAttack.EndAttack();
        Singleton<InputHandler>.Instance.GetComponent<Rigidbody>().isKinematic = true;
        Singleton<InputHandler>.Instance.ForcedStopShootingInput();
        Singleton<InputHandler>.Instance.StopMovementInput();
    }
}
