/*
 * Carries the data attached to combat events, such as which enemy raised the event and whether it
 * exploded, pierced or ran a scripted instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class CustomEventArgs : System.EventArgs 
{
    public bool Explode;
    public int UpdatedValue;
    public bool PierceEnemy;
    public Enemy TargetSender;
    public bool RunningScriptedInstance;
    internal System.EventHandler<CustomEventArgs> EventHandler;
}
