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
        // The buttons of the scene before are gone; this scene's buttons subscribe in their Start.
        onSignIn = null;
        onSignOut = null;
    }

    public void SignIn()
    {
        PlayGameServices.authenticate();
        if (PlayGameServices.isSignedIn() && onSignIn != null)
            onSignIn();
    }
}
