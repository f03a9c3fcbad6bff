using UnityEngine;

public class AutoRotate : MonoBehaviour
{
	public float revolutionsPerSecond = 1.0f;
	
    // Use this for initialization
    void Start()
    {
	
    }

    // Update is called once per frame
    void Update()
    {
        // Negative z means clockwise on screen. At 1 revolution per second and 0.02 s per frame
        // this is -7.2 degrees.
        this.transform.Rotate(0, 0, -revolutionsPerSecond * 360 * Time.smoothDeltaTime);
    }
}
