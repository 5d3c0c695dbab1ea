using UnityEngine;

public class DragScript : MonoBehaviour {

    Vector3 prePos = Vector3.zero;
    float scale = 1.0f;

    void Start() {
        Vector3 left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
        Vector3 right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10));

        // World units per screen pixel at depth 10, from the screen's full width.
        scale = (right.x - left.x) / Screen.width;
        print(scale);
    }



    void Update() {
        
        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved) {

                // Pans by the finger's pixel movement in world units, so the object follows the
                // finger; with several fingers each one adds its own step.
                float xPos = gameObject.transform.position.x + touch.deltaPosition.x * scale;
                float yPos = gameObject.transform.position.y + touch.deltaPosition.y * scale;

                transform.position = new Vector3(xPos, yPos, 1);
            }
            
        }
    }}
