/*
 * Maps each award type to an AwardData that holds its description string, in a static table read
 * through InfoAward.info.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardData {

	public string describe;

	public AwardData (string d)
	{
		describe = d;
	}
}

public class InfoAward {
	
	public static Dictionary <AwardType, AwardData> info = new Dictionary <AwardType, AwardData> () { 
		{ 
			AwardType.heart, 	
			new AwardData (
				"心形道具"
			)
		},

		{
			AwardType.weapon,
			new AwardData (
				"武器道具"
			)
		},

		{
			AwardType.bullet,
			new AwardData (
				"子弹道具"
			)
		}
	
	};
}
