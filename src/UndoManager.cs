using UnityEngine;

/// <summary>
/// The undo button: undoes the last move, using one undo only when a move was restored; with none
/// left it opens BuyUndosPopup.
/// </summary>
public class UndoManager : MonoBehaviour
{
    public static UndoManager Instance;
    private const int fullSet = 3;

    public static int undoCounter
    {
        get { return PlayerPrefs.GetInt("Undos", fullSet); }
        set { PlayerPrefs.SetInt("Undos", value); }
    }

    public tk2dUIItem undoButton;
    public tk2dTextMesh counter;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        undoButton.OnClick += OnUndoClick;
    }

    void Update()
    {
        if (counter != null)
            counter.text = undoCounter.ToString();
    }

    void OnUndoClick()
    {
        if (undoCounter > 0)
        {
            if (GameController.Instance.UndoLastMove())
                undoCounter -= 1;
        }
        else
            BuyUndosPopup.Instance.Popup();
    }

    public void GetFullSetOfUndos()
    {
        undoCounter = fullSet;
    }
}
