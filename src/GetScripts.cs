/// <summary>
/// Hands out the one GameMasterModel, made on the first call.
/// </summary>
public static class GetScripts
{
    private static GameMasterModel gameMasterModel;

    public static GameMasterModel GetGameMasterModel() => gameMasterModel ??= new GameMasterModel();
}
