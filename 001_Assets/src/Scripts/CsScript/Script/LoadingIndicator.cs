/*
 * Turns the object in steps of Rotation degrees about the down axis every Timer seconds. Adding
 * Timer back keeps the cadence, but at most one step happens per frame.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
    public float Timer = 0.05f;
    public float Rotation = 22.5f;

    private float timer = 0;
    private Quaternion localRotation;
    private Quaternion rot;

    void Awake()
    {
        localRotation = transform.localRotation;
        rot = Quaternion.AngleAxis(Rotation, Vector3.down);
        timer = Timer;
    }

	// Update is called once per frame
	void Update ()
    {
	    timer -= Time.deltaTime;
        if (timer <= 0)
        {
            localRotation *= rot;
            timer += Timer;
            transform.localRotation = localRotation;
        }
	}
}
