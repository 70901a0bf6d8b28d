/// <summary>
/// Battle constants. maxAvailable is the deck size: ControlDeck.EquipCard's limit and the number of
/// deck slots that Singleton and ChallengeMode save and load.
/// </summary>
public static class Battle
{
    public const int maxAvailable = 30;
}
