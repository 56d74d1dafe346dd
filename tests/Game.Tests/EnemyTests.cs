using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static EnemyScene;

public class EnemyTests : EngineTest
{
    // 1. The AI state machine

    [Fact]
    public void EnemyFollowsThePlayerUntilInReachThenChangesStateAndStops()
    {
        World(new Vector3(10, 0, 0));
        State attack = State(new EnemyAI.Action[] { Asset<WaitAction>() });
        State chase = State(new EnemyAI.Action[] { Asset<FollowAction>() }, To(attack, Remain, Asset<ReachDecision>()));
        EnemyManager enemy = Enemy(chase, Vector3.zero);

        EngineHost.RunSeconds(0.2f);
        Assert.Equal(0f, enemy.transform.position.x);
        EngineHost.RunSeconds(2f);

        Assert.Same(attack, enemy._StateMachine._currentState);
        Assert.InRange(enemy.transform.position.x, 7f, 10f);
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
    }

    [Fact]
    public void FirstTransitionThatChangesStateWinsAfterExitTimeAndNotWhileTransiting()
    {
        World(new Vector3(10, 0, 0));
        State b = State(new EnemyAI.Action[0]);
        State c = State(new EnemyAI.Action[0]);
        State a = State(new EnemyAI.Action[0], To(Remain, Remain, Asset<TrueDecision>()), To(b, Remain, Asset<TrueDecision>()),
            To(c, Remain, Asset<TrueDecision>()));
        a.ExitTime = 0.1f;
        StateMachine sm = Enemy(a, Vector3.zero)._StateMachine;

        GameplayManager.IsTransiting = true;
        EngineHost.RunSeconds(0.5f);
        Assert.Same(a, sm._currentState);
        GameplayManager.IsTransiting = false;
        EngineHost.RunSeconds(0.06f);
        Assert.Same(a, sm._currentState);
        EngineHost.RunSeconds(0.1f);
        Assert.Same(b, sm._currentState);

        sm.ChangeState(Remain);
        Assert.Same(b, sm._currentState);
    }

    [Fact]
    public void EnteringAStateStartsItsDecisionsAndReturnToInitialStateGoesBack()
    {
        World(new Vector3(10, 0, 0));
        State back = State(new EnemyAI.Action[] { Asset<ReturnToInitialStateAction>() });
        State wait = State(new EnemyAI.Action[0], To(back, Remain, Asset<TimeDecision>(d => d._timeToWait = 0.5f)));
        State start = State(new EnemyAI.Action[0], To(wait, Remain, Asset<ProvokedDecision>()));
        EnemyManager enemy = Enemy(start, Vector3.zero);
        StateMachine sm = enemy._StateMachine;

        EngineHost.RunSeconds(0.2f);
        enemy.Info().Provoked = true;
        EngineHost.RunSeconds(0.1f);
        Assert.Same(wait, sm._currentState);
        Assert.False(enemy.Info().Provoked);
        EngineHost.RunSeconds(0.3f);
        Assert.Same(wait, sm._currentState);
        EngineHost.RunSeconds(0.3f);
        Assert.Same(start, sm._currentState);
    }
}
