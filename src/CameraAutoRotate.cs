using UnityEngine;

public class CameraAutoRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // A random starting heading, then a slow 5 degrees per second turn.
        transform.Rotate(0, Random.Range(0, 360), 0);
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(0, 5.0f * Time.deltaTime, 0);    
	}
}
