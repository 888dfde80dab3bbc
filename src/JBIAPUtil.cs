/*
 * Holds the product ID for every in-app item as a named constant grouped by kind, and builds a
 * per-instance list of all twenty in a fixed order. The Android and iOS payment managers register
 * the same IDs in the same order but use literal strings rather than these constants, so a change
 * here must be repeated there.
 */
using UnityEngine;
using System.Collections.Generic;

public class JBIAPUtil
{
	 #region 阵营礼包
	// 巡警
	public const string copcardpack = "com.cnrjb2.copcardpack";
	// 寂静
	public const string spycardpack = "com.cnrjb2.spycardpack";
	#endregion

	#region 符文
	// 打磨武器
	public const string weaponmasterrune = "com.cnrjb2.weaponmasterrune";
	// 护甲进化
	public const string armormasterrune = "com.cnrjb2.armormasterrune";
	#endregion

	#region 改名卡
	// 改名卡
	public const string namemodifycard = "com.cnrjb2.namemodifycard";
	#endregion
	
	#region 宝石礼包
	// 10颗LV1宝石
	public const string gemslv1pack = "com.cnrjb2.gemslv1pack";
	// 5颗LV2宝石
	public const string gemslv2pack = "com.cnrjb2.gemslv2pack";
	// 3颗LV1宝石+3颗LV3宝石
	public const string gemscombinedpack = "com.cnrjb2.gemscombinedpack";
	#endregion
	#region 限时装备包
	// 28611武器
	public const string limitedweaponpack = "com.cnrjb2.limitedweaponpack";
	// 28611护甲
	public const string limitedarmorpack = "com.cnrjb2.limitedarmorpack";
	#endregion

	#region 高级药剂包
	// 疾跑药水小袋
	public const string sprintpotionpacksmall = "com.cnrjb2.sprintpotionpacksmall";
	// 疾跑药水大袋
	public const string sprintpotionpackbig = "com.cnrjb2.sprintpotionpackbig";
	// 狂暴药水小袋
	public const string ragepotionpacksmall = "com.cnrjb2.ragepotionpacksmall";
	// 狂暴药水大袋
	public const string ragepotionpackbig = "com.cnrjb2.ragepotionpackbig";
	// 恢复药水小袋
	public const string recoverypotionpacksmall = "com.cnrjb2.recoverypotionpacksmall";
	// 恢复药水大袋
	public const string recoverypotionpackbig = "com.cnrjb2.recoverypotionpackbig";
	#endregion

	#region 药剂融合包
	// 药剂融合包
	public const string consumablescombinedpack = "com.cnrjb2.consumablescombinedpack";
	#endregion

	#region 金币包
	// 1~50英雄勋章
	public const string coinsx30 = "com.cnrjb2.coinsx30";
	// 1~100英雄勋章
	public const string coinsx160 = "com.cnrjb2.coinsx160";
	// 1~255+黑卡英雄勋章
	public const string coinsx660 = "com.cnrjb2.coinsx660";
	#endregion

	/// <summary>
	/// Filled by the constructor; each new JBIAPUtil gets its own list, so two instances hold two
	/// separate lists of the same IDs.
	/// </summary>
	public List<string> IAPList = new List<string>();

	/// <summary>
	/// Adds all twenty constants in declaration order; duplicates are not checked, so an ID added
	/// twice would appear twice in IAPList.
	/// </summary>
	public JBIAPUtil()
	{
		IAPList.Add(JBIAPUtil.copcardpack);
		IAPList.Add(JBIAPUtil.spycardpack);
		IAPList.Add(JBIAPUtil.weaponmasterrune);
		IAPList.Add(JBIAPUtil.armormasterrune);
		IAPList.Add(JBIAPUtil.namemodifycard);
		IAPList.Add(JBIAPUtil.gemslv1pack);
		IAPList.Add(JBIAPUtil.gemslv2pack);
		IAPList.Add(JBIAPUtil.gemscombinedpack);
		// These two limited pack IDs are among the four the Android manager leaves unconsumed
		// after purchase.
		IAPList.Add(JBIAPUtil.limitedweaponpack);
		IAPList.Add(JBIAPUtil.limitedarmorpack);
		IAPList.Add(JBIAPUtil.sprintpotionpacksmall);
		IAPList.Add(JBIAPUtil.sprintpotionpackbig);
		IAPList.Add(JBIAPUtil.ragepotionpacksmall);
		IAPList.Add(JBIAPUtil.ragepotionpackbig);
		IAPList.Add(JBIAPUtil.recoverypotionpacksmall);
		IAPList.Add(JBIAPUtil.recoverypotionpackbig);
		IAPList.Add(JBIAPUtil.consumablescombinedpack);
		IAPList.Add(JBIAPUtil.coinsx30);
		IAPList.Add(JBIAPUtil.coinsx160);
		IAPList.Add(JBIAPUtil.coinsx660);
	}
}
