using UnityEngine;

public class LightningDisabler : MonoBehaviour {

    private float timer;

	// Use this for initialization
	void Start () {
        timer = 0.2f;
	}
	
	// Update is called once per frame
	void Update () {
        // Hides this object about 0.2 s after it becomes active and resets the timer for the next
        // activation.
        if (timer < 0 && gameObject.activeSelf == true)
        {
            gameObject.SetActive(false);
            timer = 0.2f;
        }

        if(gameObject.activeSelf == true)
        {
            timer -= Time.deltaTime;
        }
	}
}
