/*
 * Shows this sign-in control at its starting position while the player is signed out, and moves it
 * to (9999, 9999, 9999) while signed in. Start records the position, applies the current state,
 * then subscribes to the sign-in and sign-out events; OnDestroy removes them.
 */
using UnityEngine;

public class GooglePlaySignIn : MonoBehaviour {
  Vector3 originalPos;
  void Start () {
    // This must be captured before any Hide call, or Show would restore the moved position.
    originalPos = transform.position;
    if (PlayGameServices.isSignedIn()) {
      Hide(string.Empty);
    } else {
      Show();
    }
    // Each event binds whichever Hide or Show overload matches its delegate.
    GPGManager.authenticationSucceededEvent += Hide;
    GPGManager.authenticationFailedEvent += Show;
    GPGManager.userSignedOutEvent += Show;
    GooglePlayGameServicesAndGameCenterStuff.onSignOut += Show;
    GooglePlayGameServicesAndGameCenterStuff.onSignIn += Hide;
  }
  void Hide(string s) {
    Hide();
  }
  void Hide() {
    transform.position = Vector3.one * 9999f;
  }
  void SignIn() {
    // If authentication fails, authenticationFailedEvent brings the control back.
    Hide();
    GooglePlayGameServicesAndGameCenterStuff.Instance.SignIn();
  }
  void Show(string s) {
    Show();
  }
  void Show() {
    transform.position = originalPos;
  }
  void Update () {

  }
  void OnDestroy () {
    // These events are static, so they would otherwise keep calling into the destroyed object.
    GPGManager.authenticationSucceededEvent -= Hide;
    GPGManager.authenticationFailedEvent -= Show;
    GPGManager.userSignedOutEvent -= Show;
    GooglePlayGameServicesAndGameCenterStuff.onSignOut -= Show;
    GooglePlayGameServicesAndGameCenterStuff.onSignIn -= Hide;
  }

}
