using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open popups and the scenes visited, so Back closes the top popup or returns
/// to the scene before.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance;
    public static Stack<GameObject> popups = new Stack<GameObject>();
    private static List<string> history = new List<string>();

    void Awake()
    {
        Instance = this;
        // A new scene starts with no popups open.
        popups.Clear();
    }

    public static void PopUp(GameObject popup)
    {
        popups.Push(popup);
    }

    public static GameObject GetPopup()
    {
        return popups.Count > 0 ? popups.Peek() : null;
    }

    public static void HideExtraThings()
    {
        if (GameplayTopbar.Instance != null)
            GameplayTopbar.Instance.HideRetryAndBack();
    }

    public static void ShowExtraThings()
    {
        if (GameplayTopbar.Instance != null)
            GameplayTopbar.Instance.ShowRetryAndBack();
    }

    public void NullThePopup()
    {
        if (popups.Count > 0)
            popups.Pop();
    }

    public void LoadScene(string sceneName)
    {
        // Going to a scene already in the history goes back to it; anything else is a step forward.
        int index = history.IndexOf(sceneName);
        if (index >= 0)
            history.RemoveRange(index, history.Count - index);
        else
            history.Add(Application.loadedLevelName);
        Application.LoadLevel(sceneName);
    }

    public void Back()
    {
        // A shown popup sits at x = 0; those that parked themselves without NullThePopup are passed
        // over. One that parks itself and then calls Back (BuyMessage) leaves the popup below shown.
        int count = popups.Count;
        while (popups.Count > 0 && (popups.Peek() == null || popups.Peek().transform.position.x != 0))
            popups.Pop();
        if (popups.Count > 0)
        {
            if (popups.Count < count)
                return;
            GameObject popup = popups.Pop();
            popup.transform.position = new Vector3(5000, popup.transform.position.y, popup.transform.position.z);
        }
        else if (history.Count > 0)
        {
            string sceneName = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            Application.LoadLevel(sceneName);
        }
    }
}
