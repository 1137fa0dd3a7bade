/// <summary>
/// Pools objects exactly as SmallPool does; it declares no members itself.
/// </summary>
public class RightSmallPool : SmallPool
{

}
