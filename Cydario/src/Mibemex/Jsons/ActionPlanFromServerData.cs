namespace Mibemex.Jsons
{
    /// <summary>
    /// An action plan as the server sends it in JSON.
    /// </summary>
    public class ActionPlanFromServerData
    {
    }
}
