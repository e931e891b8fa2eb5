/*
 * Forwards pointer-down and pointer-up events from a UI object to optional delegates, and calls
 * onLongPress on every frame from Update while the pointer is held. Get attaches the component
 * when needed, and OnDestroy drops all delegates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go, PointerEventData eventData = null);

    public VoidDelegate onPointerDown;
    public VoidDelegate onPointerUp;

    public VoidDelegate onLongPress;

    private bool _isPointerDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
        {
            onPointerDown(gameObject, eventData);
        }

        _isPointerDown = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
        {
            onPointerUp(gameObject, eventData);
        }

        _isPointerDown = false;
    }

    public void OnLongPress()
    {
        if (onLongPress != null)
        {
            onLongPress(gameObject);
        }
    }

    /// <summary>
    /// Fires on each frame the pointer stays down, not once after a delay, and passes no event
    /// data.
    /// </summary>
    private void Update()
    {
        if (_isPointerDown == true)
        {
            OnLongPress();
        }
    }

    /// <summary>
    /// Get the specified game object and automatically add listener component to it
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    static public UIEventListener Get(GameObject go)
    {
        // Reuses an existing listener, so repeated Get calls on one object share one set of
        // delegates, and each assignment replaces the previous handler.
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>
    /// 销毁监听委托
    /// </summary>
    public void OnDestroy()
    {
        ClearDelegates();
    }

    /// <summary>
    /// 将监听监听委托都设置为null，防止交叉使用
    /// </summary>
    public void ClearDelegates()
    {
        onPointerDown = null;
        onPointerUp = null;
        onLongPress = null;
    }
}
