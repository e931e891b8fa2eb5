/*
 * Keeps a UI element over a world-space target. Each frame it projects the target through the main
 * camera and converts that screen point into the main canvas's local space using the
 * UICamera-tagged camera. It then adds the offsets.
 */
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	/// <summary>
	/// Game or world-space object that this label will be following.
	/// </summary>
	public Transform targetTran;
	
	private Vector2 _screenPos = Vector2.zero;
	private Vector2 _screenPosInTrans = Vector2.zero;
	
	public float offsetX;
	public float offsetY;
	
	void Update ()
	{
		if (targetTran == null || parentRectTransform == null || uiCamera == null || gameCamera == null) return;

		// Calculate the screen position
		_screenPos = gameCamera.WorldToScreenPoint(targetTran.position);
		_screenPosInTrans = Utils.ScreenPointToLocalPointInRectangle(parentRectTransform, _screenPos, uiCamera);
		
		_screenPosInTrans.x += offsetX;
		_screenPosInTrans.y += offsetY;
		
		transform.localPosition = _screenPosInTrans;
	}

	void Start(){
		// Running Update here and in OnEnable places the element before it first renders.
		Update();
	}

	void OnEnable(){
		Update();
	}

	/// <summary>
	/// These cameras and the canvas are looked up again on every access, so each Update repeats the
	/// searches.
	/// </summary>
	public Camera gameCamera { get { return Camera.main;}}
	public Camera uiCamera { get { return GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>(); } }
	public RectTransform parentRectTransform { get { return UIManager.self.GetMainCanvasObj().GetComponent<RectTransform>(); } }
}
