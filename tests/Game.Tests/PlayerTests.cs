using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests : EngineTest
{
    private readonly List<EventsTypes> _events = new List<EventsTypes>();

    private void Record(params EventsTypes[] types)
    {
        foreach (EventsTypes type in types)
        {
            EventsManager.Instance.StartListening(type, () => _events.Add(type));
        }
    }

    private int Count(EventsTypes type) => _events.FindAll(e => e == type).Count;

    // 1. Input

    [Fact]
    public void Fire1AndFire2RaiseTheAttackInputsAndTheirReleasesOnlyWhenLetGo()
    {
        var scene = new PlayerScene();
        Record(EventsTypes.SimpleAttackInput, EventsTypes.SimpleAttackInputUP, EventsTypes.SpecialAttackInput, EventsTypes.SpecialAttackInputUP);

        EngineHost.SetMouseButton(0, true);
        EngineHost.RunFrames(5);
        Assert.True(scene.Input.ButtonFire1Down);
        Assert.True(scene.Player.PlayerAttackDelay.IsOnDelay);
        Assert.Equal(0, Count(EventsTypes.SimpleAttackInputUP));
        EngineHost.SetMouseButton(0, false);
        EngineHost.Frame();
        Assert.False(scene.Input.ButtonFire1Down);
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInputUP));

        // Fire2 during the attack delay does nothing; after it, it raises the special attack.
        EngineHost.SetMouseButton(1, true);
        EngineHost.Frame();
        Assert.Equal(0, Count(EventsTypes.SpecialAttackInput));
        EngineHost.SetMouseButton(1, false);
        EngineHost.RunSeconds(0.6f);
        EngineHost.SetMouseButton(1, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(1, false);
        EngineHost.Frame();
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInput));
        Assert.Equal(1, Count(EventsTypes.SpecialAttackInput));
        Assert.True(scene.Player.PlayerAttackDelay.IsOnDelay);
    }

    [Fact]
    public void AttackInputsNeedTheSpecsManaAndNoInputIsReadBeforeTheRoundBegins()
    {
        var scene = new PlayerScene();
        Record(EventsTypes.SimpleAttackInput, EventsTypes.SpecialAttackInput, EventsTypes.OutOfMana, EventsTypes.DashInput);
        scene.Player.PlayerMana.FirstManaValue = 30;

        EngineHost.SetMouseButton(1, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(1, false);
        EngineHost.Frame();
        Assert.Equal(0, Count(EventsTypes.SpecialAttackInput));
        Assert.Equal(1, Count(EventsTypes.OutOfMana));
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInput));
        EngineHost.SetMouseButton(0, false);

        TimeAttack.GameplayManager.TimeAttackBegan = false;
        EngineHost.RunSeconds(1);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Press(KeyCode.Space);
        EngineHost.Press(KeyCode.D);
        EngineHost.RunFrames(3);
        Assert.Equal(1, Count(EventsTypes.SimpleAttackInput));
        Assert.Equal(0, Count(EventsTypes.DashInput));
        Assert.Equal(0f, scene.Input.Horizontal);
    }

    [Fact]
    public void MoveAxesHaveADeadZoneAndTheRightStickSwitchesToTheGamepad()
    {
        var scene = new PlayerScene();
        EngineHost.SetAxis("Horizontal", 0.25f);
        EngineHost.SetAxis("Vertical", -0.35f);
        EngineHost.RunFrames(2);
        Assert.Equal(0f, scene.Input.Horizontal);
        Assert.Equal(-0.35f, scene.Input.Vertical, 3);

        var inputManager = Object.FindObjectOfType<Luminosity.IO.InputManager>();
        EngineHost.SetAxis("HorizontalR", 0.8f);
        EngineHost.Frame();
        Assert.True(scene.Input.IsJoystickConnected);
        Assert.Equal("fff7d837547044b68b20f00997ab546a", inputManager.PlayerOneDefault);
        // With the right stick pushed, aim follows it.
        EngineHost.Frame();
        Assert.True(scene.Input.JoystickAim);
        Assert.Equal(new Vector3(0.8f, 0, 0), scene.Input.LookDir);
        // The gamepad's Fire2 trigger is an axis: each pull raises the special attack, each let-go its release.
        Record(EventsTypes.SpecialAttackInput, EventsTypes.SpecialAttackInputUP);
        for (int i = 0; i < 2; i++)
        {
            EngineHost.SetAxis("Fire2", 1f);
            EngineHost.RunFrames(3);
            EngineHost.SetAxis("Fire2", 0f);
            EngineHost.RunSeconds(0.6f);
        }
        Assert.Equal(2, Count(EventsTypes.SpecialAttackInput));
        Assert.Equal(2, Count(EventsTypes.SpecialAttackInputUP));

        // Moving the mouse goes back to keyboard and mouse; aim then follows the mouse ray on the ground.
        EngineHost.SetAxis("HorizontalR", 0f);
        EngineHost.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0));
        EngineHost.Frame();
        Assert.False(scene.Input.IsJoystickConnected);
        Assert.True(scene.Input.LookDir.x > 10);
    }
}
