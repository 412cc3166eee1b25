/// <summary>
/// A non-permanent shop item the player bought this session (LocalUserData.NewBoughtItems).
/// </summary>
public class ShopItem
{
}
