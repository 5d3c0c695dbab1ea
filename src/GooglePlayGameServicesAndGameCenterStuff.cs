using UnityEngine;

/// <summary>
/// Signs the player in to the game services and tells the sign-in buttons.
/// </summary>
public class GooglePlayGameServicesAndGameCenterStuff : MonoBehaviour
{
    public static GooglePlayGameServicesAndGameCenterStuff Instance;

    public delegate void SignInChanged();
    public static event SignInChanged onSignIn;
    public static event SignInChanged onSignOut;

    void Awake()
    {
        Instance = this;
    }

    public void SignIn()
    {
        PlayGameServices.authenticate();
        if (PlayGameServices.isSignedIn() && onSignIn != null)
            onSignIn();
    }
}
