/*
 * Base for boss dialogue states. Each Enter shows the next entry from three parallel lists (face
 * sprite, text marker, completion event) on the announcer scene, freezes the boss and hides the
 * spellbar. Subclasses can set workAction to run every frame, and while it is set only BossDeath
 * or BossSpawn may replace this state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BossTalk : EnemyStates {

    #region Variables
    [SerializeField] string stateName = "BossTalk";
    [SerializeField] protected List<Sprite> facesForSpeech;
    [SerializeField] List<TextMarker> markers;
    [SerializeField] List<UnityEngine.Events.UnityEvent> dialogueListening;
    [NonSerialized] protected int elementAt;
    /// <summary>
    /// Found on the first Enter and reused for later talks.
    /// </summary>
    InteractDialogue announcerScene;
    protected Enemy speaker;
    protected Action<Enemy> workAction;

    protected float actionTimer = -1;
    protected string overEverything = "Over everything";

    internal string OldSortingLayer;
    #endregion

    #region State Methods
    public override void Enter(Enemy user)
    {
        if(announcerScene == null)
        {
            announcerScene = GameObject.FindObjectOfType<WaveController>().announcerScene;
        }

        user.EnemyHealthbar.Hide();

        GameManager.Instance.BossIsTalking = true;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        announcerScene.npcImage = facesForSpeech[elementAt];
        announcerScene.OnDialogueDone = dialogueListening[elementAt];
        announcerScene.Dialogues = new List<TextMarker> { markers[elementAt] } ;
        announcerScene.enabled = true;
        // The index grows by one per talk, so all three lists need an entry for each talk until
        // ResetValues sets it back to zero.
        elementAt++;
        speaker = user;

        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 0;
    }

    public override void ResetValues()
    {
        elementAt = 0;
    }

    /// <summary>
    /// Ends the talk by clearing BossIsTalking and moving the speaker stored by the last Enter to
    /// BossDeath.
    /// </summary>
    public void Defeat()
    {
        GameManager.Instance.BossIsTalking = false;
        speaker.MachineInstance.ChangeState(BossDeath.Instance, speaker);
    }

    public override void Execute(Enemy user)
    {
        if (workAction != null)
        {
            workAction(user);
        }
    }

    public override void Exit(Enemy user)
    {
        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1;
        user.Anim.speed = 1;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return workAction == null || (targetState == BossDeath.Instance || targetState == BossSpawn.Instance);
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(BossTalk);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }
    #endregion
}
