using UnityEngine;

/// <summary>
/// The screen at the end of a game (death, the happy end, or the end of the early-access
/// content). It is created on first use from the "GameEnd" prefab under the UI root; its button
/// goes back to the main menu.
/// </summary>
public class GameEnd : MonoBehaviour
{
    public enum EndType
    {
        None,
        HappyEnd,
        EarlyAccessEnd
    }

    private static GameEnd instance = null;

    public UILabel headline;
    public UILabel text;

    public static void ShowEnd(EndType type)
    {
        if (instance == null)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("GameEnd"));
            go.transform.parent = FindObjectOfType<UIRoot>().transform;
            go.transform.localScale = Vector3.one;
            instance = go.GetComponent<GameEnd>();
        }
        instance.gameObject.SetActive(true);
        instance.headline.text = Localization.Get("GameEnd_" + type);
        instance.text.text = Localization.Get("GameEnd_" + type + "_desc");
    }

    /// <summary>
    /// NGUI button handler: back to the main menu, where the medals can be spent.
    /// </summary>
    public void BackToMenu()
    {
        gameObject.SetActive(false);
        LoadingScreen.ChangeLevel(0, false, false);
    }
}
