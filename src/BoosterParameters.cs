/// <summary>
/// Holds fixed lifetimes, multipliers and a percentage for the three boosters, plus two static
/// counters that any code can change.
/// </summary>
public class BoosterParameters
{
    public const float MagnitLifeTime = 5f;
    public const float MagnitCoeff = 1.5f;

    public const float CrasherLifeTime = 5f;
    public const float CrasherCoeff = 1.5f;

    public const float IncreaserLifeTime = 5f;
    public const float IncreaserCoeff = 1.5f;

    public static int BoosterCount = 0;
    public static int SetsCount = 0;

    public const float MagnitPercent = 30f;
}
