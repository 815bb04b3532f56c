using UnityEngine;

/// <summary>
/// Shows an error that the game logged (saving is off from then on) in a box with an OK button.
/// Created on first use and kept across level loads.
/// </summary>
public class ExceptionPopup2 : MonoBehaviour
{
    private static ExceptionPopup2 instance = null;

    private string message = string.Empty;
    private bool visible = false;

    public static ExceptionPopup2 Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ExceptionPopup2");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<ExceptionPopup2>();
            }
            return instance;
        }
    }

    public void SetMessage(string text)
    {
        message = text;
        visible = true;
    }

    void OnGUI()
    {
        if (!visible)
        {
            return;
        }
        GUILayout.BeginArea(new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2));
        GUILayout.BeginVertical("box");
        GUILayout.Label(message);
        if (GUILayout.Button("OK"))
        {
            visible = false;
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
