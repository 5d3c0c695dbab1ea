using UnityEngine;

/// <summary>
/// The stars counter; Tween counts in one newly earned star and pulses the counter.
/// </summary>
public class StarsCount : MonoBehaviour
{
    public static StarsCount Instance;
    public tk2dTextMesh counter;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (counter != null)
            counter.text = GameIAP.stars.ToString();
    }

    public static void Tween()
    {
        GameIAP.stars += 1;
        if (Instance != null)
        {
            GameObject pulsed = Instance.counter != null ? Instance.counter.gameObject : Instance.gameObject;
            iTween.ScaleFrom(pulsed, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.5f));
        }
    }
}
