/// <summary>
/// The boss fight's running damage: what the player has dealt to the boss since the fight began.
/// </summary>
public static class EndBoss
{
    public static int takeDameBoss;
}
