/*
 * Serializable pairing of decisions with the state used when all of them pass and the state used
 * when any fails.
 */
using UnityEngine;

[System.Serializable]
public class Transition
{
    public Decision[] decisions;
    public State trueState;
    public State falseState;

}
