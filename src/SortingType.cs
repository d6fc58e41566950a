/// <summary>
/// Picks how SortChildrens arranges children: Union merges numbered copies, and ByName sorts them
/// by name.
/// </summary>
public enum SortingType
{
    Union,
    ByName
}
