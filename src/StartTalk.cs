/*
 * Enables the referenced dialogue once half a second of scaled time has passed, then disables
 * itself so this runs only once.
 */
using UnityEngine;



public class StartTalk : MonoBehaviour
{
    [SerializeField]
    private InteractDialogue dialogue;

    private float delay = 0.5f;

    private void Update()
    {
        delay -= Time.deltaTime;
        if(delay <= 0)
        {
            dialogue.enabled = true;
            enabled = false;
        }
    }


}
