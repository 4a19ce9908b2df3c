/*
 * Registers this Player state machine in the shared instances list under its marker; a duplicate
 * marker destroys only this component.
 */
using System.Linq;
using UnityEngine;

public class PlayerMachine : StateMachine<Player>
{
    [SerializeField]
    private PlayerController controller;
    [SerializeField]
    private MachineMarker myMark;

    private void Awake()
    {
        Mark = myMark;

        specifiedController = controller;

        if (!instances.Any(i => i.Mark == myMark))
        {
            instances.Add(this);
        }
        else
        {
            Destroy(this);
        }
    }
}
