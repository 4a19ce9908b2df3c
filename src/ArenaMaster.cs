/*
 * Dresses the arena once at scene load from the active challenge's season. It enables the matching
 * props, then swaps the underground animator, torch light colours and animators, grate lights,
 * arena sprites and skylight. Season-indexed lists use Spring, Fall, Winter and Blood as indexes 0
 * to 3. Fall also animates the first arena sprite per challenge, and Blood adds a material and the
 * pool collider. A season with no case here, such as Summer, gets props only.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaMaster : MonoBehaviour
{
    [SerializeField] private ArenaPropsHandler propsHandler;
    [SerializeField] private List<SpriteRenderer> arenaRenders;
    [SerializeField] private Animator underground;
    [SerializeField, Tooltip("Spring, Fall, Winter then Blood")] private List<RuntimeAnimatorController> undergrounds;
    /// <summary>
    /// Each season's list is read at the same index as arenaRenders, so it needs at least as many
    /// sprites as there are renderers.
    /// </summary>
    [SerializeField, Tooltip("Have the sprites in the same order as the objects")] private List<Sprite> springSprites, fallSprites, winterSprites, bloodSprites;
    [SerializeField] private List<Animator> torchAnimators;
    [SerializeField, Tooltip("Spring, Fall, Winter then Blood")] private Color[] colors;
    [SerializeField, Tooltip("Spring, Fall, Winter then Blood")] private List<RuntimeAnimatorController> torchAnimations;
    [SerializeField] private GameObject bloodPoolCollider;
    [SerializeField] private RuntimeAnimatorController fallArenasAnimator;
    [SerializeField] private Light[] lightsBehindGitters;
    [SerializeField] private Material bloodMaterial;
    [SerializeField] private Color[] skylight;
    [SerializeField] private Light skylightSource;

    private void Awake()
    {
        // The props handler looks up the parent that matches this season and the challenge id.
        if (!UnitySingleton<GameManager>.Instance.ActiveChallenge.IsBossChallenge)
            propsHandler[UnitySingleton<GameManager>.Instance.ActiveChallenge.Season].SetActive(true);

        // Enables the props for challenge 5 in Blood even when the first check skipped them as a
        // boss challenge.
        if (UnitySingleton<GameManager>.Instance.ActiveChallenge.ChallengeId == 5 
            && UnitySingleton<GameManager>.Instance.ActiveChallenge.Season == Season.Blood)
            propsHandler[UnitySingleton<GameManager>.Instance.ActiveChallenge.Season].SetActive(true);

        switch (UnitySingleton<GameManager>.Instance.ActiveChallenge.Season)
        {
            case Season.Spring:
                // An empty sprite list returns from Awake at once, leaving the underground,
                // torches, lights and skylight as the scene set them.
                if (springSprites.Count == 0) return;
                // Only the underground list is length-checked; colors and torchAnimations are
                // indexed directly and need an entry for the season.
                if (undergrounds.Count > 0)
                    underground.runtimeAnimatorController = undergrounds[0];
                for (int i = 0; i < torchAnimators.Count; i++)
                {
                    // Each torch is expected to carry a Light on itself or on a child.
                    torchAnimators[i].GetComponentInChildren<Light>().color = colors[0];
                    torchAnimators[i].runtimeAnimatorController = torchAnimations[0];
                }
                for (int i = 0; i < lightsBehindGitters.Length; i++)
                    lightsBehindGitters[i].color = colors[0];
                for (int i = 0; i < arenaRenders.Count; i++)
                    arenaRenders[i].sprite = springSprites[i];
                skylightSource.range = 30;
                skylightSource.color = skylight[0];
                break;
            case Season.Fall:
                if (fallSprites.Count == 0) return;
                if (undergrounds.Count > 1)
                    underground.runtimeAnimatorController = undergrounds[1];
                for (int i = 0; i < torchAnimators.Count; i++)
                {
                    torchAnimators[i].GetComponentInChildren<Light>().color = colors[1];
                    torchAnimators[i].runtimeAnimatorController = torchAnimations[1];
                }
                for (int i = 0; i < lightsBehindGitters.Length; i++)
                    lightsBehindGitters[i].color = colors[1];

                // The Fall layout resets the first renderer's scale and moves it to a fixed local
                // position with z at zero, before an Animator is added to it.
                arenaRenders[0].transform.localScale = new Vector3(1, 1, 1);
                arenaRenders[0].transform.localPosition = new Vector3(4.813f, 19.152f);
                for (int i = 0; i < arenaRenders.Count; i++)
                    arenaRenders[i].sprite = fallSprites[i];
                Animator arenaOne = arenaRenders[0].gameObject.AddComponent<Animator>();
                arenaOne.runtimeAnimatorController = fallArenasAnimator;
                // Challenges 2 to 5 each pick a state; any other id leaves the controller in its
                // default state.
                switch (UnitySingleton<GameManager>.Instance.ActiveChallenge.ChallengeId)
	            {
                    case 2:
                        arenaOne.Play("FallTwo");
                        break;
                    case 3:
                        arenaOne.Play("FallThree");
                        break;
                    case 4:
                        arenaOne.Play("FallFour");
                        break;
                    case 5:
                        arenaOne.Play("FallBoss");
                        break;
                }

                skylightSource.range = 30;
                skylightSource.color = skylight[1];
                break;
            case Season.Winter:
                if (winterSprites.Count == 0) return;
                if (undergrounds.Count > 2)
                    underground.runtimeAnimatorController = undergrounds[2];
                for (int i = 0; i < torchAnimators.Count; i++)
                {
                    torchAnimators[i].GetComponentInChildren<Light>().color = colors[2];
                    torchAnimators[i].runtimeAnimatorController = torchAnimations[2];
                }
                for (int i = 0; i < lightsBehindGitters.Length; i++)
                    lightsBehindGitters[i].color = colors[2];
                for (int i = 0; i < arenaRenders.Count; i++)
                    arenaRenders[i].sprite = winterSprites[i];
                skylightSource.range = 30;
                skylightSource.color = skylight[2];
                break;
            // Blood leaves the skylight untouched, so skylight needs only three entries.
            case Season.Blood:
                if (bloodSprites.Count == 0) return;
                if (undergrounds.Count > 3)
                    underground.runtimeAnimatorController = undergrounds[3];
                for (int i = 0; i < torchAnimators.Count; i++)
                {
                    torchAnimators[i].GetComponentInChildren<Light>().color = colors[3];
                    torchAnimators[i].runtimeAnimatorController = torchAnimations[3];
                }
                for (int i = 0; i < lightsBehindGitters.Length; i++)
                    lightsBehindGitters[i].color = colors[3];

                // Only renderers 0 and 2 get the blood material, so at least three renderers are
                // needed here.
                arenaRenders[0].material = bloodMaterial;
                arenaRenders[2].material = bloodMaterial;
                for (int i = 0; i < arenaRenders.Count; i++)
                    arenaRenders[i].sprite = bloodSprites[i];
                // Only the Blood case activates the pool collider object.
                bloodPoolCollider.SetActive(true);
                break;
        }
    }
}
