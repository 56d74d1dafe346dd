using Luminosity.IO;
using UnityEngine;

/// <summary>
/// Serializable so Unity shows and saves these fields in the inspector when the struct is a field
/// of a component.
/// </summary>
[System.Serializable]
public struct ComboVisualData
{
    public float Size;
    public GameObject VFX;
}
[System.Serializable]
public struct Drop
{
    public GameObject ToDrop;
    public float Percentage;
}
/// <summary>
/// Values are explicit and run without gaps from 0 to 42. Keep each existing number when editing so
/// anything keyed by the integer still matches.
/// </summary>
public enum AchievementType
{
    KillGilgamesh = 0,
    KillShiva = 1,
    KillMagicForger = 2,
    KillAllBosses = 3,
    CollectEssencesOne = 4,
    CollectEssencesTwo = 5,
    CollectEssencesThree = 6,
    CollectArcaneStaff = 7,
    CollectFireStaff = 8,
    CollectFrostStaff = 9,
    CollectThunderStaff = 10,
    CraftItemOne = 11,
    CraftItemTwo = 12,
    CraftItemThree = 13,
    CompleteLevelOne = 14,
    CompleteLevelTwo = 15,
    CompleteLevelThree = 16,
    OpenPortal = 17,
    UseManyClones = 18,
    LevelOneRankS = 19,
    LevelTwoRankS = 20,
    LevelThreeRankS = 21,
    LevelTwoManyRankS = 22,
    LevelThreeManyRankS = 23,
    CollectAllStaffs = 24,

    ScoreInTimeA = 25,
    ScoreInTimeB = 26,
    ScoreInTimeC = 27,
    CompletedWthtPotion = 28,
    FlawlessKillOrc = 29,
    FlawlessKillSpellcaster = 30,
    FlawlessKillEnt = 31,
    FlawlessKillGolem = 32,
    FlawlessKillGilgamesh = 33,
    FlawlessKillShiva = 34,
    FlawlessKillMagicForger = 35,

    ManyKillsExplosion = 36,
    ManyStunClone = 37,
    ManyDashImmunity = 38,
    ManySlowClone = 39,

    FinishedWithAllStaffs = 40,
    FinishedGameOnce = 41,
    EasterEggCompleted = 42
}
  public enum AttackAnimationType
  {
    None,
    Attack,
    AttackSecundary,
    AttackTerciary,
    AttackQuaternary,
    AttackQuinary,
    RoarAttack
    
  }

namespace UnityEngine.AI
{
  public enum CollectObjects
  {
    All,
    Volume,
    Children
  }
}
///////////////// LUMINOSITY ///////////////

namespace Luminosity.IO
{
  public delegate void RemoteUpdateDelegate(PlayerID playerID);   //Remote update method.
  public delegate bool ScanHandler(ScanResult result);            //Scan method.

  /// <summary>
  /// PlayerID enum. Represents up to four players.
  /// </summary>
  public enum PlayerID
  {
    One,
    Two,
    Three,
    Four
  }

  public enum InputType
  {
    Button,                 //Builtin inputs
    MouseAxis,
    DigitalAxis,
    RemoteButton,           //Remote inputs
    RemoteAxis,
    AnalogButton,           //Simulated analog
    AnalogAxis,
    GamepadButton,          //Gamepad inputs
    GamepadAnalogButton,
    GamepadAxis
  }

  public struct ScanResult                            //Result of the input scan.
{
  public ScanFlags ScanFlags;                       //What were the scan flags?
  public KeyCode Key;                               //What key was pressed?
  public int Joystick;                              //What joystick button was pressed?
  public int JoystickAxis;                          //What joystick axis was moved/pressed?
  public float JoystickAxisValue;                      //What is the joystick axis' value?
  public int MouseAxis;                             //What mouse axis was moved/scrolled?
  public object UserData;                             //What user data was set in the scan settings?
}

  public struct ScanSettings                          //Settings that are used by our scan function.
{
  public ScanFlags ScanFlags;                       //What should we include in our scan?
  public int? Joystick;                        //What joystick do we scan for?
  public float Timeout;                         //How long will be scanning for?
  public KeyCode CancelScanKey;                       //What key will stop the scan?
  public object UserData;                           //An additional object to store in ScanResults.
}

  /// <summary>
  /// Bits start at 1 &lt;&lt; 1, so the values are 2, 4, 8 and 16 and combine with bitwise OR, e.g.
  /// Key | MouseAxis is 18. The enum has no [Flags] attribute, so ToString on a combined value
  /// prints the number.
  /// </summary>
  public enum ScanFlags                               //Scanning flags that we use to define our scan.
{
  /// <summary>
  /// None is the empty set. Test single flags with (flags &amp; X) != 0, because a combined value
  /// equals no single entry.
  /// </summary>
  None = 0,
  Key = (1 << 1),
  JoystickButton = (1 << 2),
  JoystickAxis = (1 << 3),
  MouseAxis = (1 << 4)
}
  public enum GamepadButton
  {
    LeftStick,
    RightStick,
    LeftBumper,
    RightBumper,
    DPadUp,
    DPadDown,
    DPadLeft,
    DPadRight,
    Back,
    Start,
    ActionBottom,
    ActionRight,
    ActionLeft,
    ActionTop
}
public enum GamepadAxis
{
  LeftThumbstickX,
  LeftThumbstickY,
  RightThumbstickX,
  RightThumbstickY,
  DPadX,
  DPadY,
  LeftTrigger,
  RightTrigger
}
/// <summary>
/// Describes the type of button state.
/// </summary>
public enum ButtonState
{
  Pressed,
  JustPressed,
  Released,
  JustReleased,
}
/// <summary>
/// Indicates which gamepad should be used when trying to get gamepad events.
/// </summary>
public enum GamepadIndex
{
  GamepadOne,
  GamepadTwo,
  GamepadThree,
  GamepadFour
}
}
namespace Luminosity.IO.Examples
{
  public enum PauseManagerState
  {
    Pausing,
    UnPausing,
    Idle,
    Paused,
  }
}
namespace Luminosity.IO.Events
{
  /// <summary>
  /// The type of Input event.
  /// </summary>
  public enum InputEventType
  {
    Axis,
    Button,
    Key
  }

  /// <summary>
  /// The state that caused the event.
  /// </summary>
  public enum InputState
  {
    Pressed,
    Released,
    Held
  }
}
namespace Luminosity.IO
{
  public interface IInputLoader
  {
    SaveData Load();
    ControlScheme Load(string schemeName);
  }
}


namespace Luminosity.IO
{
  public interface IInputSaver
  {
    void Save(SaveData saveData);
  }
}


namespace Luminosity.IO
{
  public interface IGamepadStateAdapter
  {
    bool IsConnected(GamepadIndex gamepad);
    float GetAxis(GamepadAxis axis, GamepadIndex gamepad);
    float GetAxisRaw(GamepadAxis axis, GamepadIndex gamepad);
    bool GetButton(GamepadButton button, GamepadIndex gamepad);
    bool GetButtonDown(GamepadButton button, GamepadIndex gamepad);
    bool GetButtonUp(GamepadButton button, GamepadIndex gamepad);
    void SetVibration(GamepadVibration vibration, GamepadIndex gamepad);
    GamepadVibration GetVibration(GamepadIndex gamepad);
}

}

namespace UnityStandardAssets.Water
{
  /// <summary>
  /// Declared from high to low, but the numbers rise with quality, so ordered comparisons such as
  /// quality &gt;= Medium hold.
  /// </summary>
  public enum WaterQuality
  {
    High = 2,
    Medium = 1,
    Low = 0
  }
}

/// <summary>
/// Values are implicit and follow declaration order. Unity stores serialized enum fields as
/// integers, so inserting or reordering entries shifts every later value. Add new entries at the
/// end.
/// </summary>
public enum EventsTypes
{
  OnEnemyDie,
  SpawnerDestroyed,
  OnTransition,
  CameraShake,
  GameOver,
  OnPlayerDie,
  OnPlayerDamage,
  ChangeTarget,
  PauseGame,
  UnpauseGame,
  OnSimpleProjectile,
  OnProjectileExplosion,
  OnThunderAttack,
  OnExplosion,
  OnBombProjectile,
  OnEntMelee,
  OnUsePotion,
  OnTakePotion,
  OnChangeStaff,
  OnOrcMeleeAttack,
  OnOrcTrailForwardAttack,
  OnSummonAttack,
  OnEnterPortal,
  OnCloneAttack,
  OnArriveAtRoom,
  OnFlyImpactAttack,
  OnFlyAction,

  OnCollectKey,
  OnShowMap,
  OnHideMap,

  CraftingItem,
  ItemDelivered,
  KeyOnePlaced,
  KeyTwoPlaced,
  KeyThreePlaced,

  PortalOpens,
  CollectEssence,
  TouchWaypoint,
  Dash,
  ArcaneProjectile,
  OnBossDie,
  OnTakeStaff,
  OnCollectCrystalLife,
  PlayerArriveOnLevel,
  BasicSpecial,
  RoomClear,
  OutOfMana,
  NormedorSpecial,

  DashEnd,

  SimpleAttackInput,
  SpecialAttackInput,
  SimpleAttackInputUP,
  SpecialAttackInputUP,
  UseItemInput,
  DashInput,
  ForcedStopShooting,
  RestartGame,
  GameBegin_TimeAttack,
  OnFrostAttack,
  OnWindAttack,
  OnWindBarrierAttack,
  OnRockAttack,
  PowerupTreeExplosion,
  Ressurrect,
  ChangeMap,
  PointsIncreased,
  ActiveInitialScreen,
  ChangePostProcessing,
  InitMayhem,
  EnterMayhemPortal,
  FireLaser
}
/// <summary>
/// Numbering is implicit from None = 0, so new entries go at the end wherever the value is
/// serialized.
/// </summary>
public enum SpellsTypes
{
  None,
  Basic,
  Arcane,
  Fire,
  Thunder,
  Water,
  Frost,
  Normedor,
  BrokenNormedor,
  Wind,
  Rock,
  Death
}
public enum TextType
{
  Damage,
  Healing,
  Score,
  NoMoney
}
/// <summary>
/// Serializable record of an animation clip name, an AnimationFunction and a time. Unity edits and
/// saves it in the inspector.
/// </summary>
[System.Serializable]
public struct EventInformation
{
  public string clipName;

  public AnimationFunction functionName;

  public float eventTime;
}
