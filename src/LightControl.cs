/*
 * Lights a light, its fire sprite and animator, and a shadow sprite in sequence. Each instance
 * stays dark until firstFire is set, either in the Inspector or once its previous light has been
 * enabled for startTimer seconds. When lit, it adds a CameraFocus to its light. The instance whose
 * fire object is named "Topmiddle" then switches to cleanup, which destroys CameraFocus and
 * LightControl components on the listed objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightControl : MonoBehaviour
{
    [SerializeField] private Light lightSource;
    [SerializeField] private GameObject fireSource;
    [SerializeField] private Light previosLightSource;
    [SerializeField] private bool firstFire;
    [SerializeField] private GameObject shadow;
    [SerializeField] private float startTimer;
    [SerializeField] private List<GameObject> cameraFocusList;
    [SerializeField] private List<GameObject> lightcontrolListM;

    private float stopCameraFocusTimer = 1.5f;
    private bool removeCameraFocus;

    private void Awake()
    {
        // Everything starts hidden, so only the firstFire branch in Update can reveal it.
        lightSource.enabled = false;
        fireSource.GetComponent<SpriteRenderer>().enabled = false;
        fireSource.GetComponent<Animator>().enabled = false;
        shadow.GetComponent<SpriteRenderer>().enabled = false;
    }

    private void Update()
    {
        if (!removeCameraFocus)
        {
            if (firstFire)
            {
                lightSource.enabled = true;
                fireSource.GetComponent<SpriteRenderer>().enabled = true;
                fireSource.GetComponent<Animator>().enabled = true;
                shadow.GetComponent<SpriteRenderer>().enabled = true;

                // The guard keeps a second CameraFocus from being added if this branch runs again.
                if (lightSource.gameObject.GetComponent<CameraFocus>() == null)
                {
                    lightSource.gameObject.AddComponent<CameraFocus>();
                }

                firstFire = false;

                if (this.fireSource.gameObject.name == "Topmiddle")
                {
                    removeCameraFocus = true;
                }
            }

            // Chaining example: with startTimer 0.5 and the previous light enabled, firstFire is
            // set after about 0.5 s and this light turns on the next frame.
            if (this.previosLightSource != null && this.previosLightSource.GetComponent<Light>().enabled)
            {
                startTimer -= Time.deltaTime;
                if (startTimer < 0f)
                {
                    firstFire = true;
                }
            }
        }
        else
        {
            // stopCameraFocusTimer starts at 1.5 and only decreases in this branch, so cleanup
            // begins about 1.5 s after "Topmiddle" lights. It repeats every frame after that while
            // this component exists.
            if (stopCameraFocusTimer < 0f)
            {
                foreach (var cameraFocus in cameraFocusList)
                {
                    Destroy(cameraFocus.GetComponent<CameraFocus>());
                    Destroy(cameraFocus.GetComponent<LightControl>());
                }

                foreach (var cameraFocus in cameraFocusList)
                {
                    Destroy(cameraFocus.GetComponent<CameraFocus>());
                }

                foreach (var lightControl in lightcontrolListM)
                {
                    Destroy(lightControl.GetComponent<LightControl>());
                }
            }

            stopCameraFocusTimer -= Time.deltaTime;
        }
    }
}
