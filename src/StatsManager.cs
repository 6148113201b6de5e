/// <summary>
/// A game's stats: the three healths, water, the glider inventories and upgrades.
/// </summary>
public class StatsManager
{
    public HealthManagerModel HealthFrancisco { get; } = new HealthManagerModel(100);
    public HealthManagerModel HealthAmelia { get; } = new HealthManagerModel(100);
    public HealthManagerModel HealthGlider { get; } = new HealthManagerModel(100);
    public WaterManagerModel WaterManager { get; } = new WaterManagerModel();
    public InventoryManager InventoryManager { get; } = new InventoryManager();
    public GliderManager GliderManager { get; } = new GliderManager();
}
