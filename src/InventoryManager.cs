/// <summary>
/// The glider's part inventories; a new game holds part 1 of each.
/// </summary>
public class InventoryManager
{
    public GliderInventory GliderBodyInventory { get; } = new GliderInventory("Body_1");
    public GliderInventory GliderNetInventory { get; } = new GliderInventory("Net_1");
    public GliderInventory GliderWingInventory { get; } = new GliderInventory("Wing_1");
}
