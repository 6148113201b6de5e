using System.Collections.Generic;

/// <summary>
/// One inventory of glider parts.
/// </summary>
public class GliderInventory
{
    public List<InventoryItem> ItemsInInventory { get; } = new List<InventoryItem>();
    public event System.Action InventoryChanged;

    public GliderInventory(params string[] itemNames) => SetItems(itemNames);

    /// <summary>Replaces the items with the named ones and raises InventoryChanged.</summary>
    public void SetItems(string[] itemNames)
    {
        ItemsInInventory.Clear();
        foreach (string n in itemNames) ItemsInInventory.Add(new InventoryItem { itemName = n });
        InventoryChanged?.Invoke();
    }

    public string[] ItemNames() => ItemsInInventory.ConvertAll(i => i.itemName).ToArray();
}
