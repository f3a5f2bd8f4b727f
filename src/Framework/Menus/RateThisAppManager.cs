using UnityEngine;

/// <summary>
/// Asks the player to rate the app: the rate popup on demand, the store's rating page, and a saved
/// mark that the player has answered.
/// </summary>
public class RateThisAppManager : MonoSingleton<RateThisAppManager>
{
    public const string ANSWERED_KEY = "RateThisAppAnswered";
    private const string RATING_PAGE = "https://store.example/rate";

    public void PromptAppRaterNow()
    {
        FlowManager.Instance.TriggerAction("GO_TO_RATE_THIS_APP");
    }

    public void RateBtnClickedOnCustomWindow()
    {
        SaveManager.Instance.Save(ANSWERED_KEY, 1);
        Application.OpenURL(RATING_PAGE);
    }

    public void NeverRateBtnClickedOnCustomWindow()
    {
        SaveManager.Instance.Save(ANSWERED_KEY, 1);
    }
}
