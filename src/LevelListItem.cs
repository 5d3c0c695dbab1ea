using UnityEngine;

/// <summary>
/// An entry of the level editor's level list; a click loads the level it is named after.
/// </summary>
public class LevelListItem : MonoBehaviour
{
    public tk2dTextMesh text;

    void Start()
    {
        GetComponent<tk2dUIItem>().OnClick += OnClick;
    }

    public void SetText(string newText)
    {
        text.text = newText;
        text.Commit();
    }

    void OnClick()
    {
        // LoadLevel is private to the fetcher, so it is reached by message.
        GoogleSpreadsheetDataFetcher.Instance.SendMessage("LoadLevel", name);
    }
}
