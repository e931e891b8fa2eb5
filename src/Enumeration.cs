/// <summary>
/// Award kinds and enemy kinds as enums; only AwardType is serializable.
/// </summary>
[System.Serializable]
public enum AwardType{
	heart,weapon,bullet,count,none
};

public enum EnemyName{
	none,pistol,shotgun,aoe,bossRomb,bossCross,bounce
};
