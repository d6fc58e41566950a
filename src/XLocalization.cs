/// <summary>
/// The game has one language, English, and its keys are the English text itself.
/// </summary>
public static class XLocalization
{
    public static string Get(string key)
    {
        return key;
    }
}
