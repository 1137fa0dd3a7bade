/// <summary>
/// Marks a chat item's side, with Left as 0 and Right as 1.
/// </summary>
public enum ChatItemType 
{
    Left=0,
    Right=1,
}
