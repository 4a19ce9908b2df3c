/// <summary>
/// Boss talk state that can hand control to the scripted boss cast after a 1.5 s pause, clearing
/// the boss-talking flag right away.
/// </summary>
[UnityEngine.CreateAssetMenu(fileName = "ElymasTalk", menuName = "States/ElymasTalk", order = 1)]
public class ElymasTalk : BossTalk {
    public static ElymasTalk Instance { get; private set; }

    public override State SetStateInstance() {
        Instance = this;
        return Instance;
    }

    public void GoToScriptedCast() {
        // Pause in seconds before the change of state.
        actionTimer = 1.5f;
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;
        workAction = e => {
            actionTimer -= UnityEngine.Time.deltaTime;
            if (actionTimer <= 0) {
                // Clears itself before switching, so the state change is requested only once.
                workAction = null;
                e.MachineInstance.ChangeState<ScriptedBossCast>(e);
            }
        };
    }
}
