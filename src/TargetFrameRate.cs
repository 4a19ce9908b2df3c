using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
    [SerializeField]
    int targetFPS = 200;

    // Start is called before the first frame update
    void Start()
    {
        // Applied once in Start; later changes to targetFPS are not picked up.
        Application.targetFrameRate = targetFPS;
    }

}
