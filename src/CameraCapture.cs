/*
 * Copies the attached camera's render target into a readable Texture2D once, after waiting fifteen
 * end-of-frame steps.
 */
using UnityEngine;
using System.Collections;

public class CameraCapture : MonoBehaviour 
{
	public Texture2D texture;
	private Camera cam;
	 
	void Start()
	{
		cam = GetComponent<Camera>();
		texture = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
		StartCoroutine(RetrieveTexture());
	}

	IEnumerator RetrieveTexture()
	{
		float i = 0;
		while(i < 15)
		{
			yield return new WaitForEndOfFrame();
			i++;
		}
		RenderTexture oldRenderTexture = RenderTexture.active;
		RenderTexture.active = cam.targetTexture;

		texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
		texture.Apply();

		// Restoring the previously active render texture keeps other rendering unaffected by the
		// swap ReadPixels needs.
		RenderTexture.active = oldRenderTexture;
		yield return null;
		
	}
}
