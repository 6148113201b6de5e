/// <summary>
/// What the views outside the screens need from the game master.
/// </summary>
public interface IGameMasterModel
{
    StatsManager StatsManager { get; }
    bool IsTutorial { get; }
    bool CanLoad();
    void DeleteSave();
}
