/*
 * Declares the enumerations and one interface that act as shared vocabulary across the game: audio
 * cues, lane, camera and control setups, game and car states, garage and mini-game pieces,
 * Go-prefixed tween settings and mesh-edit modes. Except GoShakeType, every enum takes implicit
 * values counting up from 0, so its first member is also what an unassigned field of that type
 * holds. Only eSpreadsheetUpdateMode and eTermType sit in the I2.Loc namespace; the rest are
 * global.
 */
using I2.Loc;

/// <summary>
/// Values follow declaration order, so inserting a cue in the middle renumbers every later cue and
/// changes what any stored or serialized integer means.
/// </summary>
public enum AudioType
{
    SKID,
    SMALL_HORN,
    MEDIUM_HORN,
    BIG_HORN,
    NEAR_PASS,
    HIT,
    CRASH,

    MUZZLE,
    COIN_COUNTING,
    BRAKE,
    UI_POPUP,
    UI_PURCHASE,
    UI_SPRAY,
    UI_WRENCH,
    UI_STICKER,

    UI_SMALL_WIN,
    UI_MEDIUM_WIN,
    UI_BIG_WIN,
    UI_CAR_WIN,

    UI_TIRE_WIN,

    UI_TICKET_SMALL,
    UI_TICKET_BIG,
    UI_MINIGAMETICK,
    UI_HIGHSCORE,
    UI_CLOCK,
    UI_CLICK
}

public enum LaneType
{
    FOURLANES,
    TWOLANES
}

public enum TriggerType 
{
    AI, 
    EXTRA_TIME
}

/// <summary>
/// font is value 0 and therefore the default for an unset field of this type.
/// </summary>
public enum HitFromDirection
{
    font,
    left,
    right,
    sideLeft,
    sideRight
}

public enum MenuState
{
    PLAYNOWSCREEN,
    CARSELECT,
    LEVELSELECT,
    MODESELECT,
    INGAME
}
public enum Season
{
    Snow,
    Spring,
    Summer,
    Autumn
}

public enum ControlMode
{
    GYRO,
    STEERING_WHEEL,
    BUTTONS,
    JOYSTICK
}
public enum GameStatus
{
    MENU,
    PAUSED,
    INGAME,
    STARTING,
    GAMEOVER
}

public enum CarStatus
{
    BLINKING,
    CRASHED,
    SMALL_HIT,
    NORMAL
}
public enum AccelerationMode
{
    MANUEL,
    AUTO
}
public enum CameraMode
{
    TOP,
    HOOD,
    BACK,
    SLOWMOTION
}
public enum HornType
{
    SMALL,
    MEDIUM,
    BIG
}

public enum CollisionType
{
    LEFT,
    RIGHT,
    FRONT,
    BACK,
    NONE
}
public enum CameraType
{
    PLAYNOW,
    GARAGE,
    TIRE,
    PLATE,
    PICKER
}

public enum GameType
{
    ENDLESS,
    TIME_ATTACK,
    FREE_RIDE
}

public enum AIType
{
    SHORT,
    LONG
}

public enum LevelNameSelected
{
    Winter,
    Spring,
    Summer,
    Autumn
}

public enum TutorialStep
{
    NONE,
    CONTROLS,
    HIGHSPEED,
    SLOWMOTION
}
public enum PassType
{
    ArriveInTime,
    OverTakeInAnyTime,
    TravelingDistanceInTime,
    ContinuousOverTaking
}
public enum TaskAfterSignIn
{
    NONE,
    DISPLAYQUEST,
    DISPLAYLEADERBOARDS,
    DISPLAYACHIEVEMENTS
}
public enum PopupButtonColor
{
    GRAY,
    YELLOW
}
public enum ClimateName
{
    Sunny,
    Snoy,
    Rain    
}

public enum NotificationType
{
    NEAR_PASS,
    OPPOSITE_DIRECTION
}

/// <summary>
/// The attribute is applied to the enum type itself; the members still number 0 to 3.
/// </summary>
[System.Serializable]
public enum GarageTabType
{
    Color,
    Decal,
    Upgrades,
    Tires
}
public enum MiniGamePieceType
{
    COIN,
    TICKET,
    CAR,
    TIRE
}
public enum GoLogLevel
{
    None,
    Info,
    Warn,
    Error
}
public enum GoSplineType
{
    StraightLine,
    QuadraticBezier,
    CubicBezier,
    CatmullRom
}
public enum GoUpdateType
{
    Update,
    LateUpdate,
    FixedUpdate,
    TimeScaleIndependentUpdate
}
public enum GoLoopType
{
    RestartFromBeginning,
    PingPong
}
public enum GoTweenState
{
    Running,
    Paused,
    Complete,
    Destroyed
}
public enum GoSmoothingType
{
    Lerp,
    Slerp
}
public enum GoLookAtType
{
    None,
    NextPathNode,
    TargetTransform
}
public enum GoDuplicatePropertyRuleType
{
    None,
    RemoveRunningProperty,
    DontAddCurrentProperty
}
/// <summary>
/// Each member is its own bit (1, 2, 4), so they combine with |; Position | Eulers is 5, and no
/// member stands for 0.
/// </summary>
[System.Flags]
public enum GoShakeType
{
    Position = 1 << 0,
    Scale = 1 << 1,
    Eulers = 1 << 2
}
/// <summary>
/// Implementers only have to expose a read-only propertyName string.
/// </summary>
public interface IGenericProperty
{
    string propertyName { get; }
}
public enum MUtil_MeshEditMode
{
    vertices,
    faces,
    edges
}
public enum UVType
{
    uv,
    uv1,
    uv2
}
namespace I2.Loc
{
    /// <summary>
    /// Members run 0 to 3, with None as the default.
    /// </summary>
    public enum eSpreadsheetUpdateMode
    {
        None,
        Replace,
        Merge,
        AddNewTerms
    }
}
namespace I2.Loc
{
    /// <summary>
    /// The trailing comma after Object is allowed and adds no member.
    /// </summary>
    public enum eTermType
    {
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Object,
    }
}
