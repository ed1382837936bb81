/// <summary>
/// Where the jump stands; GameController sets it as the jump goes on.
/// </summary>
public enum GameState
{
    idle,
    start,
    jump,
    landing,
    tumbled,
    tumbledAir
}
