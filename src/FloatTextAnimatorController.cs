/*
 * Hides the GameObject this component is on when DeactivateObject is called.
 */
using UnityEngine;

public class FloatTextAnimatorController : MonoBehaviour
{
    public void DeactivateObject()
    {
        this.gameObject.SetActive(false);
    }
}
