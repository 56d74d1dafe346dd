/*
 * Switches two effect objects every frame by comparing the text of the state machine's current
 * state. PrepareChargeVFX is on only during the prepare-charge state, RunningSmokeParticles only
 * during the charge state, and both are off otherwise.
 */
using UnityEngine;

public class ArmadilloVFXs : MonoBehaviour {

    public StateMachine StateMachine;
    public GameObject PrepareChargeVFX;
    public GameObject RunningSmokeParticles;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The match is on exact text, so any change to what the state's ToString returns stops it
		// matching.
		if (this.StateMachine._currentState.ToString() == "ArmadilloPrepareChargeState (State)")
        {
            if (!PrepareChargeVFX.activeSelf)
            {
                PrepareChargeVFX.SetActive(true);
            }
        }
        else
        {
            // Each effect is switched off whenever the state is not its own; turning on is guarded
            // by activeSelf, turning off is not.
            PrepareChargeVFX.SetActive(false);

            if (this.StateMachine._currentState.ToString() == "ArmadilloChargeState (State)")
            {
                if (!RunningSmokeParticles.activeSelf)
                {
                    RunningSmokeParticles.SetActive(true);
                }
            }
            else
            {
                RunningSmokeParticles.SetActive(false);
            }
        }
    }
}
