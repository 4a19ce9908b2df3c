/*
 * Walks a Character toward a fixed target position every frame. On arrival it raises
 * OnTargetReached, freezes the Rigidbody2D in place and disables itself.
 */
using UnityEngine;
public class NPCMover : MonoBehaviour
{
    [SerializeField]
    private Vector3 _targetPos;
    [SerializeField]
    private Rigidbody2D _rbody;
    private Character _character;
    public System.Action OnTargetReached;

    private void Awake()
    {
        _character = this.GetComponent<Character>();
    }

    private void OnEnable()
    {
        // Re-enabling clears the position freeze set on arrival and keeps rotation frozen, so
        // movement can resume.
        _rbody.constraints = RigidbodyConstraints2D.FreezeRotation;

    }
    void Update()
    {
        _character.MoveDirection = (Vector2)(_targetPos - this.transform.position);
        _character.Movement();

        if (Vector2.Distance(transform.position, _targetPos) < 0.15f)
        {
            if (OnTargetReached != null)
            {
                OnTargetReached();
            }
            _rbody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
            this.enabled = false;
        }


    }
}
