/** 认证账号类型 */
public enum AccountType
{
	ANONYMOUS, REGISTERED, SINA_WEIBO, QQ, QQ_WEIBO,
	/** 九一账户 */
	ND91, WEIXIN,
	/** 自定义NO_1 */
	TYPE1 = 11,
	/** 自定义NO_2 */
	TYPE2 = 12,
	/** 自定义NO_3 */
	TYPE3 = 13,
	/** 自定义NO_4 */
	TYPE4 = 14,
	/** 自定义NO_5 */
	TYPE5 = 15,
	/** 自定义NO_6 */
	TYPE6 = 16,
	/** 自定义NO_7 */
	TYPE7 = 17,
	/** 自定义NO_8 */
	TYPE8 = 18,
	/** 自定义NO_9 */
	TYPE9 = 19,
	/** 自定义NO_10 */
	TYPE10 = 20
};
