/*
 * Gives a UI element press feedback and forwards each pointer event to an inspector-assigned
 * UnityEvent. The feedback swaps the sprite and color of a child Image named "Animation" and can
 * shrink the element. Enter and down apply the pressed look, while exit and up restore the normal
 * look set up in Start.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

[Serializable]
public class ButtonControl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
{
    public UnityEvent OnEnterEvent;
    public UnityEvent OnExitEvent;
    public UnityEvent OnClickEvent;
    public UnityEvent OnPointerUpEvent;
    public UnityEvent OnPointerDownEvent;

    public bool isShowEvents = true;
    public bool isShowSprites = true;

    [SerializeField]
    public Image Background;
    [SerializeField]
    public Image Button;
    [SerializeField]
    public Sprite NormalSprite;
    [SerializeField]
    public Sprite PressSprite;
    [SerializeField]
    public Color NormalColor;
    [SerializeField]
    public Color PressColor;
    [SerializeField]
    public bool ScaleWhenPress;

    /// <summary>
    /// Captured from localScale in Start, so any scale applied before then becomes the baseline.
    /// </summary>
    Vector3 _normalScale;
    Vector3 _pressScale;
    Image _render;

    void Start()
    {
        // Needs a direct child named "Animation" with an Image component; every pointer handler
        // writes to _render, so they rely on Start having run.
        _render = transform.FindChild("Animation").GetComponent<Image>();
        _render.sprite = NormalSprite;
        _render.color = NormalColor;
        _normalScale = transform.localScale;
        // The pressed scale is 90% of the normal one; for example, (1,1,1) becomes (0.9,0.9,0.9).
        _pressScale = _normalScale * 0.9f;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ScaleWhenPress)
            transform.localScale = _pressScale;
        _render.sprite = PressSprite;
        _render.color = PressColor;
        OnEnterEvent.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (ScaleWhenPress)
            transform.localScale = _normalScale;
        _render.sprite = NormalSprite;
        _render.color = NormalColor;
        OnExitEvent.Invoke();
    }

    /// <summary>
    /// Click only forwards the event; the visual state is handled by the up, down, enter and exit
    /// handlers.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        OnClickEvent.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ScaleWhenPress)
            transform.localScale = _normalScale;
        _render.sprite = NormalSprite;
        _render.color = NormalColor;
        OnPointerUpEvent.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (ScaleWhenPress)
            transform.localScale = _pressScale;
        _render.sprite = PressSprite;
        _render.color = PressColor;
        OnPointerDownEvent.Invoke();
    }
}
