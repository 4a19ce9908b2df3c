/*
 * Freezes the player in place and regenerates mana in pulses while C is held, then lets the state
 * machine leave once C is released or mana is full. Enter resets the per-visit fields and slows
 * the animator. Execute counts down a start delay and gives one pulse when it ends, then gives a
 * pulse each second while C stays down. FeedBack interrupts meditation: it takes back half the
 * mana gained, shows a stun effect and restarts the start timer as the stun length. IsReadyToExit
 * reads the same flags and timers to decide when a transition may go ahead. All fields live on the
 * asset, so Enter must reset them on each visit.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerMeditation", menuName = "States/PlayerMeditation", order = 1)]
public class PlayerMeditation : PlayerStates
{

    [SerializeField] private string stateName = "PlayerMeditation";
    /// <summary>
    /// Percent of CurrentMaxMana given per pulse. The expression at the pulse sites multiplies and
    /// divides whole numbers, so the fraction is dropped before RoundToInt: a max of 150 gives 300
    /// / 100 = 3, and a max of 120 gives 240 / 100 = 2.
    /// </summary>
    [SerializeField] private int regenPercentage = 2;
    /// <summary>
    /// Seconds before the first pulse. FeedBack reuses it as the stun length.
    /// </summary>
    [SerializeField] private float meditationStartTime = 1.5f;
    [SerializeField] private GameObject stunAnimationPrefab;
    [SerializeField] private GameObject manaMeditationPrefab;

    /// <summary>
    /// Set once meditation should end, either because C was released or because mana is full. After
    /// that, Execute only counts down exitDelay.
    /// </summary>
    private bool cReleased;
    /// <summary>
    /// Grace time after release. IsReadyToExit allows leaving only once this reaches zero.
    /// </summary>
    private float exitDelay;

    /// <summary>
    /// Total mana given during this visit. FeedBack removes half of it.
    /// </summary>
    private int manaRegained;
    private float secondTimer;

    /// <summary>
    /// Set by FeedBack. It stops regeneration and the release checks while the stun timer runs.
    /// </summary>
    private bool usingFeedBack;
    private float meditationStartTimer;

    private GameObject manaMeditationEffect;

    public Action OnMeditationExit { get; set; }

    public static PlayerMeditation Instance { get; private set; }

    public override void Enter(Player user)
    {
        cReleased = false;
        manaRegained = 0;

        user.RBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        user.RBody.velocity = Vector2.zero;
        user.Character.MoveDirection = Vector2.zero;
        user.Character.Velocity = Vector2.zero;

        exitDelay = 0.5f;
        usingFeedBack = false;
        meditationStartTimer = meditationStartTime;
        secondTimer = 1f;

        // Dividing by the start timer slows the animation, so a 1.5 s timer plays clips at 1/1.5
        // speed. Exit restores the speed to 1.
        user.Animator.speed /= meditationStartTimer;
        user.Animator.SetFloat("Vertical", 0);
        user.Animator.SetFloat("Horizontal", 0);

        user.Animator.SetBool("Stunned", false);
        user.Animator.SetBool("Meditating", true);
    }


    public override void Execute(Player user)
    {
        // After release, and while not stunned, only the exit countdown runs.
        if (cReleased && !usingFeedBack)
        {
            exitDelay -= Time.deltaTime;
            return;
        }
        // Full mana ends meditation at once. The speed is divided by exitDelay (0.5), which
        // doubles it. Meditating stays true here until Exit clears it.
        if (user.CurrentMana == PlayerInfo.Instance.CurrentMaxMana && !cReleased)
        {
            cReleased = true;
            user.Animator.speed /= exitDelay;
            return;
        }


        // Start countdown. The inner branch places the effect and gives the first pulse when the
        // timer crosses zero.
        if (meditationStartTimer >= 0)
        {
            meditationStartTimer -= Time.deltaTime;
            if (meditationStartTimer <= 0f)
            {
                // The effect is parented 0.6 units above the player. Exit or FeedBack destroys it.
                manaMeditationEffect = GameObject.Instantiate(manaMeditationPrefab);
                manaMeditationEffect.transform.SetParent(user.transform);
                manaMeditationEffect.transform.localPosition = new Vector2(0, 0.6f);

                int regen = Mathf.RoundToInt(PlayerInfo.Instance.CurrentMaxMana * regenPercentage / 100);
                // Clamps the pulse so mana never goes above max. With a max of 100, a current of
                // 99 and a pulse of 2, only 1 is added.
                if (user.CurrentMana + regen > PlayerInfo.Instance.CurrentMaxMana)
                {
                    regen = PlayerInfo.Instance.CurrentMaxMana - user.CurrentMana;
                }
                user.CurrentMana += regen;
                manaRegained += regen;

                GameManager.ObjectBuilder.BuildFlyingLabelText(user.transform.position, "+ " + regen, Color.blue, false);
                user.PlayerUI.UpdateManaBar();
            }

        }
       
        // Regeneration continues only after the start delay, below max, while C is held and while
        // not stunned. secondTimer spaces the pulses one second apart.
        if(meditationStartTimer <= 0 && user.CurrentMana < PlayerInfo.Instance.CurrentMaxMana && Input.GetKey(KeyCode.C) && !usingFeedBack)
        {
          
            if(secondTimer <= 0)
            {
                secondTimer = 1f;

                int regen = Mathf.RoundToInt(PlayerInfo.Instance.CurrentMaxMana * regenPercentage / 100);
                if (user.CurrentMana + regen > PlayerInfo.Instance.CurrentMaxMana)
                {
                    regen = PlayerInfo.Instance.CurrentMaxMana - user.CurrentMana;
                }
                user.CurrentMana += regen;
                manaRegained += regen;

                GameManager.ObjectBuilder.BuildFlyingLabelText(user.transform.position, "+ " + regen, Color.blue, false);
                user.PlayerUI.UpdateManaBar();
            }
            else
            {
                secondTimer -= Time.deltaTime;
                return;
            }
 
        }
        
        else if (meditationStartTimer <= 0f && !Input.GetKey(KeyCode.C) && !usingFeedBack && !cReleased)
        {
            // Releasing C ends meditation only after the start delay. The speed doubles, and the
            // exit waits for exitDelay.
            cReleased = true;
            user.Animator.speed /= exitDelay;

           
            user.Animator.SetBool("Meditating", false);
        }
    }

    public override void Exit(Player user)
    {
        // Listeners are told before the animator and constraints are reset.
        OnMeditationExit?.Invoke();

        user.Animator.speed = 1f;
        user.Animator.SetBool("Meditating", false);
        // Keeps only the rotation freeze, so the player can move again.
        user.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;

        if (manaMeditationEffect)
        {
            Destroy(manaMeditationEffect);
        }
    }


    /// <summary>
    /// Death always passes. A stun passes once its timer runs out. Otherwise the state waits for
    /// release plus exitDelay.
    /// </summary>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        if(targetState == PlayerDead.Instance)
        {
            return true;
        }
        if(usingFeedBack && meditationStartTimer <= 0)
        {

            return true;
        }
        if (cReleased && exitDelay <= 0f )
        {
            return true;
        }
        else
            return false;
    }

    public void FeedBack(Player user)
    {
        if (manaMeditationEffect)
        {
            Destroy(manaMeditationEffect);
        }
        // Half of this visit's mana is removed, rounded by Mathf.RoundToInt. For example, 5
        // regained gives 2.5, which rounds to the even 2.
        user.CurrentMana -= (Mathf.RoundToInt(manaRegained / 2f));
        Color color;
        // The label color is parsed from a hex string. The success result is not checked.
        ColorUtility.TryParseHtmlString("#12129C", out color);
        GameManager.ObjectBuilder.BuildFlyingLabelText(user.transform.position, "- " + manaRegained, color, false);
        user.PlayerUI.UpdateManaBar();

        usingFeedBack = true;
        // Restarting the start timer makes Execute count it down as the stun length. IsReadyToExit
        // waits for it to end.
        meditationStartTimer = meditationStartTime;

        user.Animator.SetBool("Stunned", true);
        GameObject stunAnimation = GameObject.Instantiate(stunAnimationPrefab);
        stunAnimation.transform.SetParent(user.transform);
        stunAnimation.transform.localPosition = new Vector2(0, 1.1f);
        stunAnimation.transform.localScale = new Vector2(1f, 1f);
        // The stun effect's fade matches the stun length.
        stunAnimation.GetComponent<FadeOut>().Timer = meditationStartTimer;
    }


    public override void SetStateType() { StateType = typeof(PlayerMeditation); }
    public override void SetStateName() { StateName = stateName; }
    public override State SetStateInstance()
    {
        // The last asset to call this becomes the static Instance.
        Instance = this;
        return Instance;
    }
}
