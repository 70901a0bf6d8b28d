/// <summary>
/// Battle constants. maxAvailable is the deck size, the same 30 that ControlDeck.EquipCard allows.
/// </summary>
public static class Battle
{
    public const int maxAvailable = 30;
}
