/*
 * Keeps the referenced ButtonContainer enabled exactly while ReadingControllerInput reports true,
 * listening only while this component is enabled.
 */
using UnityEngine;

public class EnableButtonContainerIf : MonoBehaviour
{
    [SerializeField] private ButtonContainer toBeEnabled;

    private void OnEnable()
    {
        PlayerActions.Instance.ReadingControllerInput += ContainerManageMent;
    }

    private void ContainerManageMent(bool obj)
    {
        toBeEnabled.enabled = obj;
    }

    private void OnDisable()
    {
        PlayerActions.Instance.ReadingControllerInput -= ContainerManageMent;
    }
}
