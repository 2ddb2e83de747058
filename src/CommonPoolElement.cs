/*
 * Lets a pooled object be shown or hidden in one of two ways chosen by _isUI. UI elements stay
 * active and fade through a CanvasGroup alpha plus a tracked flag, while other elements toggle
 * their GameObject. The class also lazily caches common child components and holds an integer ID
 * for pool lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using TMPro;

public class CommonPoolElement : MonoBehaviour
{
    [SerializeField]
    [EnableIf("_isUI")]
    CanvasGroup canvasGroup;

    [SerializeField]
    bool _isUI = true;

    /// <summary>
    /// Stays -1 until a caller assigns an ID.
    /// </summary>
    private int tempUnityID = -1;

    Image image;
    Animator animator;
    TextMeshProUGUI textMeshProUGUI;

    UIValueBar uiValueBar;

    UICustomOptionElement uiCustomOptionElement;

    bool isActive=true;

    private void Awake()
    {
        if (_isUI)
        {
            // Takes a CanvasGroup from this object or a child, and adds one on the root if none
            // exists.
            canvasGroup = GetComponentInChildren<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }

            //把所有的block都關掉
            canvasGroup.blocksRaycasts = false;
            // These stay off, because SetActive later changes only alpha, so a shown UI element
            // still does not receive raycasts or input.
            canvasGroup.interactable = false;

        }
    }

    public bool IsActive()
    {

        if (!_isUI)
        {
            return this.gameObject.activeSelf;
        }
        else
        {
            // In UI mode the flag, not the GameObject, defines activity, so a hidden element keeps
            // running its scripts.
            return isActive;
        }
    }

    public void SetActive(bool state)
    {
        if (_isUI)
        {
            canvasGroup.alpha = state ? 1 : 0;
            this.isActive = state;
        }
        else
        {
            this.gameObject.SetActive(state);
        }
    }

    public Image GetImage()
    {
        // Each getter caches the first matching component on this object or its children; a null
        // result is looked up again on the next call.
        if (image == null)
        {
            image = GetComponentInChildren<Image>();
        }
        return image;
    }

    public UICustomOptionElement GetUICustomOptionElement()
    {
        if (uiCustomOptionElement == null)
        {
            uiCustomOptionElement = GetComponentInChildren<UICustomOptionElement>();
        }
        return uiCustomOptionElement;

    }

    public TextMeshProUGUI GetTextMesh()
    {
        if (textMeshProUGUI == null)
        {
            textMeshProUGUI = GetComponentInChildren<TextMeshProUGUI>();
        }
        return textMeshProUGUI;
    }

    public Animator GetAnimator()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        return animator;
    }

    public UIValueBar GetUIValueBar()
    {
        if (uiValueBar == null)
        {
            uiValueBar = GetComponentInChildren<UIValueBar>();
        }
        return uiValueBar;
    }

    public void SetID(int id)
    {
        tempUnityID = id;
    }

    public int GetID()
    {
        return tempUnityID;
    }
}
