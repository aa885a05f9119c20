/// <summary>
/// What a skater is doing; plyable is the one the user controls.
/// </summary>
public enum HumanTask
{
    waiting,
    walkAround,
    gotoWasher,
    attack,
    plyable,
}
