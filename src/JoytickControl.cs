/*
 * Turns touch or arrow-key input into a normalized direction in Delta and raises start, move and
 * end events. On pointer down it picks a touch inside this element and converts it to canvas
 * coordinates. It then places the base (Joytick) and knob (Thumb) according to a mode loaded from
 * PlayerPrefs. While dragging, Update raises OnMove each frame and eases the knob toward the
 * touch. After release, the base eases back to its start with the knob on it, and arrow keys can
 * drive Delta instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

[Serializable]
public class JoytickControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Declared as a Vector2 event type, but the events below take no arguments, so listeners read
    /// Delta.
    /// </summary>
    [Serializable]
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    public UnityEvent OnStartMove;
    public UnityEvent OnMove;
    public UnityEvent OnEndMove;

    public bool isShowEvents = true;
    public bool isShowSprite = true;
    public bool isShowJoytickMode = true;

    public Canvas MyCanvas;
    public RectTransform Joytick;
    public RectTransform Thumb;
    public bool IsDynamic;
    public float Radius;
    public bool IsCustumnRadius;
    public bool UseWithKeyBoard;

    public JoytickMode JoytickMode;

    // Output
    public Vector2 Delta;

    Vector2 _defaultPosition;
    bool _onDrag;
    Vector2 _tempPosition;

    void Start()
    {
        // Reads the mode from the "Joytick" key, with enum value 2 when the key is unset.
        JoytickMode = (JoytickMode)PlayerPrefs.GetInt("Joytick", 2);
        MyCanvas = transform.parent.GetComponent<Canvas>();
        _defaultPosition = Joytick.anchoredPosition;

        if (!IsCustumnRadius)
        {
            // Lets the knob travel until its edge meets the base edge; for example, a base 200
            // wide and a knob 80 wide give (200 - 80) / 2 = 60.
            Radius = Joytick.sizeDelta.x - Thumb.sizeDelta.x;
            Radius /= 2;
        }
    }

    private void Update()
    {
        if (!_onDrag)
        {
            // The lerp factor is deltaTime times Radius; with a radius of 60 at 60 fps it is 1, so
            // the base snaps back in about one frame, while smaller radii return more gradually.
            Joytick.anchoredPosition3D = Vector2.Lerp(Joytick.anchoredPosition, _defaultPosition, Time.deltaTime * Radius);
            Thumb.anchoredPosition = Joytick.anchoredPosition;
        } else
        {
            UpdateJoytick();
            // Runs in every mode during a drag, easing the knob toward the latest touch, clamped
            // to Radius around the base.
            StaticMode();
        }
        // Set every frame, so the keyboard branch runs whenever no drag is active.
        UseWithKeyBoard = true;
        if (UseWithKeyBoard)
        {
            if (!_onDrag)
            {
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.up * Radius;
                    Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                    Delta.Normalize();
                    OnMove.Invoke();
                } else if (Input.GetKey(KeyCode.DownArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.down * Radius;
                    Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                    Delta.Normalize();
                    OnMove.Invoke();
                } else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.left * Radius;
                    Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                    Delta.Normalize();
                    OnMove.Invoke();
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    Thumb.anchoredPosition = Joytick.anchoredPosition + Vector2.right * Radius;
                    Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
                    Delta.Normalize();
                    OnMove.Invoke();
                } else
                {
                    // With no drag and no arrow key held, OnEndMove fires every frame.
                    OnEndMove.Invoke();
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
    }

    void UpdateJoytick()
    {
        OnMove.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _onDrag = true;
        GetPosition();
        // Touch heights above 400 canvas units are clamped to 400.
        if (_tempPosition.y > 400f)
        {
            _tempPosition.y = 400f;
        }

        // Static keeps the base fixed. Dynamic1 moves the knob to the touch and pulls the base
        // along to stay within Radius. Dynamic2 and Dynamic3 place both on the touch.
        if (JoytickMode == JoytickMode.Static)
            StaticMode();
        else if (JoytickMode == JoytickMode.Dynamic1)
        {
            Thumb.anchoredPosition = _tempPosition;
            // For example, with the base at the origin, Radius 60 and a touch at (100,0), the base
            // moves to (40,0).
            if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
                Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
        }
        else if (JoytickMode == JoytickMode.Dynamic2)
        {
            Thumb.anchoredPosition = _tempPosition;
            Joytick.anchoredPosition = _tempPosition;
        }
        else if (JoytickMode == JoytickMode.Dynamic3)
        {
            Thumb.anchoredPosition = _tempPosition;
            Joytick.anchoredPosition = _tempPosition;
        }

        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();
        OnStartMove.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnEndMove.Invoke();
        _onDrag = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        GetPosition();
        if (_tempPosition.y > 400f)
        {
            _tempPosition.y = 400f;
        }
        _onDrag = true;
        // Dynamic2 gets no extra handling here; its knob follows only through Update's StaticMode
        // call.
        if (JoytickMode == JoytickMode.Static)
            StaticMode();
        if (JoytickMode == JoytickMode.Dynamic1 || JoytickMode == JoytickMode.Dynamic3)
        {
            // The knob eases toward the touch with factor deltaTime*10, and the base is dragged
            // whenever the gap exceeds Radius.
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 10f);
            if ((Thumb.anchoredPosition - Joytick.anchoredPosition).magnitude > Radius)
                Joytick.anchoredPosition = Thumb.anchoredPosition - (Thumb.anchoredPosition - Joytick.anchoredPosition).normalized * Radius;
        }
        
        // OnMove is not raised here; Update raises it each frame while dragging.
        Delta = Thumb.anchoredPosition - Joytick.anchoredPosition;
        Delta.Normalize();
    }

    void StaticMode()
    {
        // The target is clamped to the circle around the base: with Radius 60, the base at the
        // origin and a touch at (0,100), the knob eases toward (0,60) with factor deltaTime*20.
        if ((_tempPosition - Joytick.anchoredPosition).magnitude > Radius)
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, Joytick.anchoredPosition + (_tempPosition - Joytick.anchoredPosition).normalized * Radius, Time.deltaTime * 20);
        else
            Thumb.anchoredPosition = Vector2.Lerp(Thumb.anchoredPosition, _tempPosition, Time.deltaTime * 20);
    }

    /// <summary>
    /// Reads only touches and takes the first one inside this element's rectangle; if none
    /// qualifies, _tempPosition keeps its previous value.
    /// </summary>
    void GetPosition()
    {
        // Using JoyTick With Touch Screen
        if (Input.touchCount > 0)
            for (int i = 0, count = Input.touchCount; i < count; i++)
            {
                if (CheckPoint(Input.GetTouch(i).position))
                {
                    _tempPosition = ConvertToCanvasPoint(Input.GetTouch(i).position);
                    break;
                }
            }
    }
    Vector2 ConvertToCanvasPoint(Vector2 input)
    {
        Vector2 output;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(MyCanvas.transform as RectTransform, input, MyCanvas.worldCamera, out output);
        // Shifts the canvas-local point by half the canvas size, so with a centered pivot the
        // origin becomes the canvas's bottom-left corner.
        return output + MyCanvas.GetComponent<RectTransform>().sizeDelta / 2;
    }

    bool CheckPoint(Vector2 position)
    {
        if (RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, position, MyCanvas.worldCamera))
        {
            return true;
        }
        return false;
    }
}
