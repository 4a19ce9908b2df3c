/*
 * Keeps a UI button registered with a ButtonContainer while its object is enabled and the button
 * is interactable, and shows or hides a marker when told it is selected. OnEnable registers the
 * button, except when a ChallengeButton sits on the same object; that case waits for Start. After
 * that, Update re-syncs with the interactable flag every frame, and OnDisable unregisters. The
 * inContainer flag keeps AddButton and RemoveButton calls paired.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AddToButtonContainer : MonoBehaviour
{
    [SerializeField] private int priority;
    [SerializeField] internal ButtonContainer container;
    [SerializeField] internal GameObject YIndicator;

    public Button Button
    {
        get
        {
            return button;
        }
    }
    public int Priority
    {
        get
        {
            return priority;
        }
        set
        {
            priority = value;
        }
    }

    [NonSerialized] private bool inContainer;
    [NonSerialized] private bool isThisChallengeButton;
    
    [SerializeField] private Button button;
    [SerializeField] private GameObject selectedMarker;
    [SerializeField] internal bool NewYPos;

    internal int ListIndex;

    internal Vector2Int PosInMenuGrid;

    private void Awake()
    {
        // A container assigned in the Inspector takes precedence; otherwise it is looked up on the
        // root of this object's hierarchy.
        if(container == null)
        {
            container = transform.root.GetComponent<ButtonContainer>();
        }
        if (Button == null)
        {
            button = GetComponent<Button>();
        }
    }

    private void OnEnable()
    {
        if (Button.interactable)
        {
            // Unity objects convert to bool as "not null", so this is true only when a
            // ChallengeButton component is present.
            isThisChallengeButton = GetComponent<ChallengeButton>();
            if (!isThisChallengeButton)
            {
                inContainer = true;
                container.AddButton(this);
            }
        }
    }

    private void Start()
    {
        if (Button.interactable)
        {
            if (isThisChallengeButton)
            {
                inContainer = true;
                container.AddButton(this);
            }
        }
    }

    /// <summary>
    /// Interactable is polled because it raises no event. A button whose single Start has already
    /// run, such as a challenge button enabled again, is registered here.
    /// </summary>
    private void Update()
    {
        if (!Button.interactable)
        {
            if (inContainer)
            {
                inContainer = false;
                container.RemoveButton(this);
            }
        }
        else
        {
            if (!inContainer)
            {
                inContainer = true;
                container.AddButton(this);
            }
        }
    }

    /// <summary>
    /// The flag is cleared before RemoveButton, so Update does not remove the button a second time.
    /// </summary>
    private void OnDisable()
    {
        if (inContainer)
        {
            inContainer = false;
            container.RemoveButton(this);
        }
    }

    public void Selected()
    {
        selectedMarker.SetActive(true);
    }

    public void DeSelected()
    {
        selectedMarker.SetActive(false);
    }
}
