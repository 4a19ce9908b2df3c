/*
 * Shows an exclamation mark above its object. InstantiateExclamationMark must run first to create
 * the child clone at the offset; the enable and disable methods then toggle that clone.
 */
using UnityEngine;

public class NoticeMe : MonoBehaviour
{
    [SerializeField]
    private GameObject exclamationMarkPrefab;
    [SerializeField]
    private Vector3 offset = new Vector3(0, 1.5f, 0);

    GameObject clone;

    public void InstantiateExclamationMark()
    {
        // Each call creates a new clone and replaces the reference to any earlier one.
        clone = Instantiate(exclamationMarkPrefab);
        clone.transform.SetParent(this.transform);
        clone.transform.localPosition = offset;
    }

    public void EnableExclamationMark()
    {
        clone.gameObject.SetActive(true);
    }

    public void DisableExclamationMark()
    {
        clone.gameObject.SetActive(false);
    }
}
