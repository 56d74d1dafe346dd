/*
 * Adds animation events to clips at runtime. Each configured entry names a clip, a time and an
 * AnimationFunction value, and Awake adds a matching event to the first clip of that name in the
 * child Animator's controller. Unity calls events by function name, so each enum value must match
 * a method on the Animator's object. An entry already on the clip with the same function and time
 * is not added again, for example one added by an earlier instance using the same controller.
 */
using UnityEngine;

public enum AnimationFunction
{
    AnimationEntityEvent,
    AnimationEvent,
    BeginAttack,
    EndAttack,
    FreezeRotation,
    LookAtTarget,
    PlaySound,
    PlayVFX,
    ResetVelocity,
    SetVelocity,
    SpawnVFX,
    SpawnVFXWithParent,
    SpawnVFXWithParentDeactivate,
    TriggerAttackCollision,
    TriggerPlayerDamageableAnimation,
}

public class EntityAnimationEventsRegistor : MonoBehaviour
{
    private Animator _animator;
    public static string registeredObjects = string.Empty;

    public EventInformation[] eventsInformations;

    private void Awake()
    {
        // Appends the first space-separated word of each registering object's name to a static
        // string shared by all instances.
        registeredObjects += " " + this.name.Split(' ')[0];

        _animator = GetComponentInChildren<Animator>();

        for (int i = 0; i < eventsInformations.Length; i++)
        {
            RegisterEvent(eventsInformations[i].clipName, eventsInformations[i].eventTime, eventsInformations[i].functionName);
        }
    }

    protected void RegisterEvent(string clipName, float eventTime, AnimationFunction functionName)
    {
        AnimationEvent animationEvent = new AnimationEvent();

        animationEvent = new AnimationEvent();
        animationEvent.time = eventTime;
        animationEvent.functionName = functionName.ToString();

        // Time is compared with exact float equality, so only an identical time counts as already
        // registered.
        if (CheckIfEventsRegistered(clipName, eventTime, functionName))
            return;

        for (int i = 0; i < _animator.runtimeAnimatorController.animationClips.Length; i++)
        {
            AnimationClip animationClip = _animator.runtimeAnimatorController.animationClips[i];

            // Only the first clip with a matching name receives the event, and an entry with no
            // matching clip is ignored.
            if (animationClip.name == clipName)
            {
                animationClip.AddEvent(animationEvent);
                break;
            }
        }
    }

    private bool CheckIfEventsRegistered(string clipName, float eventTime, AnimationFunction functionName)
    {
        for (int i = 0; i < _animator.runtimeAnimatorController.animationClips.Length; i++)
        {
            AnimationClip animationClip = _animator.runtimeAnimatorController.animationClips[i];

            if (animationClip.name == clipName)
            {
                foreach (var animationEvent in animationClip.events)
                {
                    if (animationEvent.functionName == functionName.ToString() && animationEvent.time == eventTime)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
