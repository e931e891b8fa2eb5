/*
 * Static helpers for finding tagged objects under a root and checking whether the pointer is over
 * UI. They also convert screen points into RectTransform space and DES-encrypt strings with the
 * key held by Global.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Utils{

	public static GameObject[] FindGameObjectsWithTagUnderTargetGo(GameObject go, string tag){
		
		//已经找到的集合
		List<GameObject> findedGos = new List<GameObject>();
		
		// The result includes go itself, and only active objects, since inactive ones are skipped
		// by default.
		Transform[] tgTrans = go.GetComponentsInChildren<Transform>();
		foreach(Transform tgTran in tgTrans) {
			if (tgTran.tag == tag) {
				findedGos.Add(tgTran.gameObject);
			}
		}
		
		return findedGos.ToArray();
	}

	public static bool IsOverUI(){
		if (EventSystem.current) {
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			
			List<RaycastResult> results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(data, results);
			
			// Any UI raycast hit under the mouse counts; without an EventSystem the result is
			// false.
			return results.Count > 0;
		}
		
		return false;
	}

#region Export

	public static Vector2 ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam){
		Vector2 pos;
		// The bool result is dropped, so callers get whatever point the out parameter holds.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out pos);
		return pos;
	}

/// <summary>
/// DES 加密字符串
/// </summary>
/// <param name="str">待加密的字符串</param>
/// <returns>加密后Base64编码的字符串</returns>
	public static string Encrypt(string str)
	{
		string key = GetEncryptKey();
		
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		// UTF-16 gives two bytes per character, so DES's 8-byte key needs a 4-character string.
		// The same bytes serve as both key and IV.
		byte[] keyBtye = Encoding.Unicode.GetBytes(key);
		
		byte[] inputByteArray = Encoding.Unicode.GetBytes(str);
		
		MemoryStream ms = new MemoryStream(); //实例化内存流对象ms
		//通过构造函数初始化CryptoStream对象的实例，cs中的密文只能写不能读
		CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(keyBtye, keyBtye), CryptoStreamMode.Write);
		
		cs.Write(inputByteArray,0,inputByteArray.Length); //把byte数组写入加密流
		// Writes the final padded block; without it the last bytes would be missing from ms.
		cs.FlushFinalBlock();
		return System.Convert.ToBase64String(ms.ToArray());
	}
	
//DES 解密字符串
	public static string Decrypt(string str)
	{
		
		string key = GetEncryptKey();
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();  //实例化DES对象

		byte[] keyBtye = Encoding.Unicode.GetBytes(key); //定义字节数组，用来存储密钥
		
		// The input must be Base64 produced by Encrypt with the same key, and the plaintext is
		// read back as UTF-16.
		byte[] inputByteArray = System.Convert.FromBase64String(str);  //定义字节数组，用来存储要解密的字符串
		
		MemoryStream ms = new MemoryStream();

		CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(keyBtye, keyBtye), CryptoStreamMode.Write);

		cs.Write(inputByteArray,0,inputByteArray.Length); //把byte数组写入解密流
		cs.FlushFinalBlock();
		return Encoding.Unicode.GetString(ms.ToArray());
	}

	public static string GetEncryptKey()
	{
		return Global.self.encryptDataKey;
	}

#endregion
	
}
