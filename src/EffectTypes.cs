/// <summary>
/// Implicit values count from zero in declaration order. Unity serializes enums as ints, so
/// reordering changes saved values.
/// </summary>
public enum EaseType
{
    Linear,
    EaseInQuad,
    EaseOutQuad
}

/// <summary>
/// How a transition repeats at its end; Once is first so that it stays the default.
/// </summary>
public enum TweenType
{
    Once,
    Loop,
    PingPong
}

public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}

public enum ItemEffect
{
    Pulsing,
    Fade,
    None
}

public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}
