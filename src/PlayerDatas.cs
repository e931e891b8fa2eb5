/*
 * Keeps the player's per-kind item counts in one list, indexed by the integer value of AwardType.
 * The lazily built shared instance is loaded from PlayerPrefs on first use, or seeded with ten of
 * each kind if nothing is stored. Each successful change is encrypted and saved, then listeners
 * are notified; decrements are also reported to analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerDatas {
	private static string kDataKey = "PLAYER_DATAS";
	/// <summary>
	/// Created only through the self getter.
	/// </summary>
	private static PlayerDatas _self;

	// ============== 数据结构定义 ===========
	public List<long> itemDatasList = new List<long> (); // 物品列表  

	// ============== 数据结构定义 ===========

   
	// ============ 物品的列表 ============
	public PlayerDatas() {
		// Three zero slots, one per item kind, so indexes 0 to 2 exist before InitDatas or any
		// add.
		itemDatasList.Add (0);
		itemDatasList.Add (0);
		itemDatasList.Add (0);
	}

	public static PlayerDatas self {
		get {
			if (_self == null) {
				_self = Init ();
			}
			return _self;
		}
	}

	// ============ 玩家数据监听列表 =============
	public delegate void OnPlayerDatasModifyCallback ();
	public event OnPlayerDatasModifyCallback datasListeners;
	public void AddDataListener(OnPlayerDatasModifyCallback callback) {
		datasListeners += callback;
	}
	public void DelDataListener(OnPlayerDatasModifyCallback callback) {
		datasListeners -= callback;
	}
	// ============ 玩家数据监听列表 =============

	// ================= 数据的相关操作 ===========
	public void AddItem (AwardType type, int num = 1) {
		// The enum's integer value picks the slot, so a type with value 1 reads and writes the
		// second count.
		int index = (int)type;
		if (index >= itemDatasList.Count) {
			UnityEngine.Debug.LogError (string.Format(" itemDatasList中不存在 index : {0}, {1}", index, type.ToString()));
			return;
		}
		
		itemDatasList[index] += num;
		
		// The change is saved before listeners are notified.
		Save ();

		if (datasListeners != null) {
			datasListeners ();
		}
	}

	public void SubItem (AwardType type, int num = 1) {
		int index = (int)type;
		if (index >= itemDatasList.Count) {
			UnityEngine.Debug.LogError (string.Format(" itemDatasList中不存在 index : {0}, {1}", index, type.ToString()));
			return;
		}

		// When the count is already zero, nothing is saved, no listener runs and no analytics
		// event is sent.
		if (itemDatasList[index] == 0) {
			UnityEngine.Debug.LogError (string.Format("itemDatasList中，index : {0} 数目为0，无法减少", index));
			return;
		}
		
		itemDatasList[index] -= num;

		Save ();
		
		if (datasListeners != null) {
			datasListeners ();
		}

		// Reported only after a decrement has been saved, with the type name and amount.
		TalkingDataAgency.self.OnUse (type.ToString (),num);
	}

	public bool isCanUseItem (AwardType type) {
		int index = (int)type;
		if (index >= itemDatasList.Count) {
			UnityEngine.Debug.LogError (string.Format(" itemDatasList中不存在 index : {0}, {1}", index, type.ToString()));
			return false;
		}

		// A count of 1 returns true and a count of 0 returns false.
		if (itemDatasList[index] > 0) {
			return true;
		}
		return false;
	}
	// ================= 数据的相关操作 ===========
	public long GetCount(AwardType type) {
		int index = (int)type;
		if (index >= itemDatasList.Count) {
			UnityEngine.Debug.LogError (string.Format(" itemDatasList中不存在 index : {0}, {1}", index, type.ToString()));
			// An out-of-range type reads as 0, the same as an empty count.
			return 0;
		}

		return itemDatasList[index];
	}

	// ================= 初始化和保存等相关操作 ==========
	public void Save () {
		// JsonUtility writes public fields, so only itemDatasList is stored.
		string str = JsonUtility.ToJson (this);
		str = Utils.Encrypt (str);
		PlayerPrefs.SetString (kDataKey, str);
	}

	public static PlayerDatas Init() {
		string str = PlayerPrefs.GetString (kDataKey);
		// With no saved data, a fresh object is seeded with ten of each kind.
		if (str == string.Empty) {
			PlayerDatas pd = new PlayerDatas ();
			pd.InitDatas ();
			return pd;
		}
		str = Utils.Decrypt (str);
		return JsonUtility.FromJson<PlayerDatas>(str);
	}

	public void InitDatas () {
		itemDatasList [0] = 10;
		itemDatasList [1] = 10;
		itemDatasList [2] = 10;
	}

	public void Print () {
		string str = JsonUtility.ToJson (this);
	}
	// ================= 初始化和保存等相关操作 ==========
}
