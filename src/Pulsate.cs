using UnityEngine;

public class Pulsate : MonoBehaviour
{
    Vector3 defaultScale;
    public float magnitude = 0.3F, speed = 4F;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame

    void Update()
    {
        // Rocks the object about z between -magnitude and +magnitude degrees; the scale is left
        // unchanged.
        transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(speed * Time.time) * magnitude);


    }
}
