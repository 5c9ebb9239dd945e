/*
 * Turns a pointer pressed or dragged on a UI background image into a direction whose length is at
 * most 1, and moves a handle image to match. The result is kept per instance and also in the
 * static input_direction. Releasing the pointer or disabling the object sets the direction back to
 * zero and my_touch_id back to -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public Image bgImg;
    public Image jsImg;
    public static int my_touch_id = -1;

    public Vector3 InputDirection
    {
        set;
        get;
    }

    public static Vector3 input_direction
    {
        set;
        get;

    }

    void Start()
    {
        bgImg = GetComponent<Image>();
        // Index 1 skips the object's own Image, which GetComponentsInChildren returns first, so
        // the handle is the next Image below it.
        jsImg = GetComponentsInChildren<Image>()[1];
        InputDirection = Vector3.zero;
    }

    public virtual void OnDrag(PointerEventData ped)
    {
        // On Android, the last touch found over a UI object is kept in the shared my_touch_id.
        if (Application.platform == RuntimePlatform.Android)
        {
            foreach (Touch touch in Input.touches)
            {
                int finger_id = touch.fingerId;
                if (EventSystem.current.IsPointerOverGameObject(finger_id))
                {
                    my_touch_id = finger_id;
                }
            }
        }

        Vector2 pos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
        {
            // Dividing by the rect size gives a fraction of the background. For pivot 0 and width
            // 200, a local x of 150 becomes 0.75, and 0.75*2-1 gives 0.5.
            pos.x = (pos.x / bgImg.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImg.rectTransform.sizeDelta.y);

            float x = (bgImg.rectTransform.pivot.x == 1) ? pos.x * 2 + 1 : pos.x * 2 - 1;
            float y = (bgImg.rectTransform.pivot.y == 1) ? pos.y * 2 + 1 : pos.y * 2 - 1;

            InputDirection = new Vector3(x, 0, y);
            InputDirection = (InputDirection.magnitude > 1) ? InputDirection.normalized : InputDirection;

            // The handle moves at most a third of the background size from its anchor. This X/Z
            // vector is used only to place the handle; the X/Y form below is the one stored.
            jsImg.rectTransform.anchoredPosition = (new Vector3(InputDirection.x * (bgImg.rectTransform.sizeDelta.x / 3), InputDirection.z * (bgImg.rectTransform.sizeDelta.y / 3)));

            InputDirection = new Vector3(x, y, 0);
            InputDirection = (InputDirection.magnitude > 1) ? InputDirection.normalized : InputDirection;
            input_direction = InputDirection;
        }
    }

    public virtual void OnPointerDown(PointerEventData ped)
    {
        OnDrag(ped);
    }

    public virtual void OnPointerUp(PointerEventData ped)
    {
        InputDirection = Vector3.zero;
        input_direction = InputDirection;
        jsImg.rectTransform.anchoredPosition = Vector3.zero;
        my_touch_id = -1;
    }

    void OnDisable()
    {
        InputDirection = Vector3.zero;
        input_direction = InputDirection;
        my_touch_id = -1;
    }
}
