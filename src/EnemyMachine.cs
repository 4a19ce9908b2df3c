/*
 * Registers this Enemy state machine, which defaults to the EarthGolem marker, in the shared
 * instances list; a duplicate marker destroys only this component.
 */
using System.Linq;
using UnityEngine;

public class EnemyMachine : StateMachine<Enemy>
{
    [SerializeField]
    private EnemyController controller;
    [SerializeField]
    private MachineMarker myMark = MachineMarker.EarthGolem;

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
