/*
 * Loads the "07 Level Editor" scene through ScreenManager when LevelEditor is called.
 */
using UnityEngine;

public class LoadEditor : MonoBehaviour
{
    public void LevelEditor()
    {
		ScreenManager.Instance.LoadScene("07 Level Editor");
    }
}
