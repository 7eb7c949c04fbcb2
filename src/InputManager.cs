/*
 * Sends touch input each frame to UI graphics, 2D colliders and the camera mover, and keeps each
 * accepted touch updated until it ends. When a finger goes down, the first UI hit under it is
 * checked. Only if no UI is hit is the 2D physics world tested. There, a Collideable hit starts
 * camera dragging and also touches a Touchable at that point, another Touchable collider takes the
 * touch, and empty space starts camera dragging. Accepted touches go into a list that is refreshed
 * from Input.touches by fingerId every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalneNor;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    public GameObject canvas;
    public GameType gameType;
    GraphicRaycaster uiRaycaster;
    EventSystem uiEventSystem;
    public CameraMovement camMov;
    public Camera gameCamera;
    /// <summary>
    /// Holds the wrappers accepted when their finger went down, so they keep receiving fresh touch
    /// data until they end.
    /// </summary>
    List<DorvaraTouch> touches;

    /// <summary>
    /// Start must run before the first Update, because it creates the list and looks up the
    /// raycaster and event system, which must sit on the canvas object itself.
    /// </summary>
    void Start()
    {
        instance = this;
        touches = new List<DorvaraTouch>();
        uiRaycaster = canvas.GetComponent<GraphicRaycaster>();
        uiEventSystem = canvas.GetComponent<EventSystem>();
        camMov = Camera.main.GetComponent<CameraMovement>();
    }

    void Update()
    {
        ManageTouches();
    }

    void ManageTouches()
    {
        if (gameType == GameType.MainMap)
        {
            // While any of these World panels is open on the main map, the method returns before
            // handling both new touches and the tracked list.
            if (World.instance.popupActive || World.instance.uiGamesList.activeInHierarchy || World.instance.selectedShop.activeInHierarchy || World.instance.machineSchemePopup.gameObject.activeInHierarchy)
                return;
        }
        if (Input.touchCount > 0)
        {
            // Touch processing start
            foreach (Touch tt in Input.touches)
            {
                PointerEventData eventDataCurrentPosition = new PointerEventData(uiEventSystem);
                eventDataCurrentPosition.position = tt.position;
                List<RaycastResult> results = new List<RaycastResult>();
                if (tt.phase == TouchPhase.Began)
                {
                    if(gameType == GameType.HatDecoration) PostcardController.instance.TryActivateScroll();
                    // Only results[0], the first UI hit, is checked; if it has no Touchable the
                    // touch is dropped and the world is not tested.
                    uiRaycaster.Raycast(eventDataCurrentPosition, results);
                    if (results.Count > 0)
                    {
                        DorvaraTouch dorvaraTouch = new DorvaraTouch(tt, gameCamera);
                        if (matchObject(results[0].gameObject, dorvaraTouch))
                        {
                            touches.Add(dorvaraTouch);
                        }
                    }
                    else
                    {
                        Collider2D coll;
                        if (raycast(tt.position, out coll))
                        {
                            DorvaraTouch dorvaraTouch = new DorvaraTouch(tt, gameCamera);
                            //Main collidable for dragging
                            if (coll.GetComponent<Collideable>() != null)
                            {
                                if (camMov != null)
                                {
                                    camMov.BeginDragging(dorvaraTouch);
                                }
                                // OverlapPointAll may return a Touchable on a different collider
                                // than coll, so one touch can both drag the camera and touch an
                                // object.
                                Touchable main = raycastAll(tt.position);
                                if (main != null)
                                {
                                    main.Touch(dorvaraTouch);
                                }
                                touches.Add(dorvaraTouch);
                                continue;
                            }
                            if (matchObject(coll.gameObject, dorvaraTouch))
                            {
                                touches.Add(dorvaraTouch);
                                continue;
                            }
                        }
                        else
                        {
                            // Without a CameraMovement, a touch on empty space is not tracked at
                            // all.
                            if (camMov != null)
                            {
                                DorvaraTouch dorvaraTouch = new DorvaraTouch(tt, gameCamera);
                                camMov.BeginDragging(dorvaraTouch);
                                touches.Add(dorvaraTouch);
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < touches.Count; i++)
        {
            DorvaraTouch dorvaraTouch = touches[i];
            Touch tt = dorvaraTouch.touch;
            // Touch is a struct, so the stored copy is replaced with this frame's copy matched by
            // fingerId; a finger that is not found keeps its old data.
            foreach (Touch touch in Input.touches)
            {
                if (tt.fingerId == touch.fingerId)
                {
                    dorvaraTouch.touch = touch;
                    dorvaraTouch.updatePos();
                }
            }
            // Ending takes two frames: the frame that sees Ended or Canceled only clears active,
            // so receivers can still read that phase, and the next frame removes the touch.
            if (!dorvaraTouch.active)
            {
                touches.RemoveAt(i);
                // Stepping back keeps the element that slid into slot i from being skipped.
                --i;
            }
            else
            {
                if (dorvaraTouch.touch.phase == TouchPhase.Ended || dorvaraTouch.touch.phase == TouchPhase.Canceled)
                {
                    dorvaraTouch.active = false;
                }
            }
        }
    }
    bool matchObject(GameObject obj, DorvaraTouch touch)
    {
        Touchable touchable = obj.GetComponent<Touchable>();
        if (touchable != null)
        {
            touchable.Touch(touch);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the first collider in OverlapPointAll order that carries a Touchable, or null.
    /// </summary>
    public Touchable raycastAll(Vector3 pos)
    {
        Touchable touchable;
        foreach (Collider2D coll in Physics2D.OverlapPointAll(gameCamera.ScreenToWorldPoint(pos)))
        {
            touchable = coll.gameObject.GetComponent<Touchable>();
            if (touchable != null)
            {
                return touchable;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike raycastAll, this tests a single collider at the point; coll is null and the result
    /// false when nothing overlaps.
    /// </summary>
    public bool raycast(Vector3 pos, out Collider2D coll)
    {
        coll = Physics2D.OverlapPoint(gameCamera.ScreenToWorldPoint(pos));
        return coll != null;
    }
}
