/// <summary>
/// Base for state machine conditions: Decide answers the test, and OnEnterDecision prepares it.
/// </summary>
public abstract class Decision : UnityEngine.ScriptableObject
{
    public abstract bool Decide(StateMachine stateMachine);

    public abstract void OnEnterDecision(StateMachine stateMachine);
}
