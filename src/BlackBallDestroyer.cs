using UnityEngine;

/// <summary>
/// The destroyer button: with one in stock it switches destruction mode, so the next black ball
/// touched is destroyed; with none it opens BuyDestroyers.
/// </summary>
public class BlackBallDestroyer : MonoBehaviour
{
    public static BlackBallDestroyer Instance;
    public static bool blackBallDestructionMode;
    private const int fullSet = 3;

    public static int destroyer
    {
        get { return PlayerPrefs.GetInt("Destroyers", fullSet); }
        set { PlayerPrefs.SetInt("Destroyers", value); }
    }

    public tk2dUIItem button;
    public tk2dTextMesh counter;

    void Awake()
    {
        Instance = this;
        blackBallDestructionMode = false;
    }

    void Start()
    {
        button.OnClick += OnButtonClick;
    }

    void Update()
    {
        if (counter != null)
            counter.text = destroyer.ToString();
    }

    void OnButtonClick()
    {
        if (destroyer > 0)
            ToggleMode();
        else
            BuyDestroyers.Instance.Popup();
    }

    public void ToggleMode()
    {
        blackBallDestructionMode = !blackBallDestructionMode;
    }

    public void TurnOff()
    {
        blackBallDestructionMode = false;
    }

    public void DecreaseDestroyerByOne()
    {
        destroyer = Mathf.Max(destroyer - 1, 0);
    }

    public void GetFullSetOfDestroyers()
    {
        destroyer = fullSet;
    }
}
