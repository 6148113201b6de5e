/// <summary>
/// An item, named "Part_n" (e.g. "Wing_1"); n picks the mesh variant.
/// </summary>
public class InventoryItem
{
    public string itemName;
}
