/// <summary>
/// Holds one static consent flag, which stays false until some code sets it.
/// </summary>
public static class ControllerGpdrData
{
    public static bool IsAccept;
}
