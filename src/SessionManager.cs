/// <summary>
/// Static game state that other code reads and writes directly; the class holds no logic.
/// </summary>
public class SessionManager
{
    public static string gameOverReason;
    public static bool isLevelFailed;
    public static int noOfHeadshots;
}
