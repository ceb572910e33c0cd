/// <summary>
/// Two parallel enums listing the same five movement states, Idle through Jumping.
/// </summary>
public enum CharacterState
{
    Idle,
    Walking,
    Trotting,
    Running,
    Jumping
}

public enum PickupCharacterState
{
    Idle,
    Walking,
    Trotting,
    Running,
    Jumping
}
