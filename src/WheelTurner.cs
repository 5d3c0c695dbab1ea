/*
 * Spins a wheel by speed degrees per frame until StopRotationAtAngle switches it to easing toward
 * a target two turns past the given angle. Once the movement dies out, it calls Roulette.Instance
 * to celebrate.
 */
using UnityEngine;

public class WheelTurner : MonoBehaviour 
{
    public bool stop;
    public float targetRotation;
    public float currentRotation;
    public float speed = 2.5f ;

    public static WheelTurner Instance;

	// Use this for initialization
    void Awake()
    {
        Instance = this;
    }

	void Start () 
    {
	}
	

	// Update is called once per frame
	void Update () 
    {
        if(!stop)
        {
            transform.Rotate(0, 0, speed);      
        }

        else
        {
            float lastCurrentRotation = currentRotation;
            // Each frame moves 1% of the remaining gap, capped at speed: from 900 degrees away the
            // step is 9, cut to 2.5.
            currentRotation = Mathf.Lerp(currentRotation, targetRotation, 0.01f);
            if(Mathf.Abs(currentRotation - lastCurrentRotation) > speed)
            {
                currentRotation = lastCurrentRotation + speed;
            }

            // Once a step drops under 0.01 degrees, which happens within about one degree of the
            // target, CelebrateWithWheelEnd is called, and again on each later frame while
            // stopped.
            if(Mathf.Abs(currentRotation - lastCurrentRotation) < 0.01f)
            {
                Roulette.Instance.CelebrateWithWheelEnd();
            }

            transform.rotation = Quaternion.Euler(0, 0, currentRotation);
        }
	}

    //Stop any rotation and set a current rotation Lerp to the target rotation (the target angle)
    public void StopRotationAtAngle(float angle)
    {
        stop = true;
        Debug.Log("Angle: " + angle + ". GameObject Original Z Rotation: " + gameObject.transform.rotation.eulerAngles.z + ". Total: " + ((angle - gameObject.transform.rotation.eulerAngles.z) + 720));
        currentRotation = gameObject.transform.rotation.eulerAngles.z;
        // The 720 adds two full turns, and the random degree varies the stopping point slightly.
        targetRotation = angle + 720 + Random.Range(-1f, 1f);
    }

}
