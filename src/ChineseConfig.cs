/// <summary>
/// Chinese UI text tables. Every member is indexed by the callers, so each array must stay at
/// least as long as its highest index. Entries the code never reads are left empty.
/// Currencies: 红钻 is Global_RedCoins, 蓝钻 is Global_WhiteCoins, 金币 is Global_Gold.
/// </summary>
public class ChineseConfig
{
	//设置界面: prefix before the nickname
	public static string[] AccountInfo = new string[] { "当前账号：" };
	//邮件: [4] the sender of a friend mail is already a friend
	public static string[] AddNewFriend = new string[] { "", "", "", "", "对方已经是你的好友了" };
	//竞技场: [0] result row when the player attacked, [2]/[3] appended after a comma, [10] rank prefix,
	//[12]/[13] take the red coin price as {0}
	public static string[] ArenaVar = new string[] {
		"你挑战了", "", "你胜利了", "你失败了", "",
		"挑战冷却中，请稍后再来", "今日挑战次数已用完", "今日购买次数已达上限", "", "",
		"排名：", "购买成功，挑战次数+5", "是否花费{0}红钻清除冷却时间？", "是否花费{0}红钻购买5次挑战机会？"
	};
	//背包批量出售: [0] total price prefix, [2]/[3] caption of the sell toggle button
	public static string[] BagSellText = new string[] { "出售总价：", "选中的装备中有高星级装备，确定出售吗？", "批量出售", "返回" };
	//绑定账号: [0] account length warning, [4] bind button caption in settings
	public static string[] BindVar = new string[] { "账号长度为2-12个字符", "", "", "", "绑定账号" };
	//商店与充值: [7] price prefix, [0] after the price
	public static string[] BuffSelectVar = new string[] { "购买", "体力购买成功", "红钻不足", "购买成功", "充值成功", "", "金币不足", "￥" };
	//SystemPopUp button captions: [0] after binding, [1]/[2] bind or register choice
	public static string[] ButtonText = new string[] { "进入游戏", "立即绑定", "注册新号" };
	public static string[] BuyBag = new string[] { "是否花费500红钻扩充背包？", "红钻不足，是否前往充值？" };
	//[19] caption of the disabled use button on the equipment already worn
	public static string[] ChineseString_ChangeTheEquipment = new string[] {
		"", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", "", "", "已装备"
	};
	//战斗内: star conditions ([2] + crowns + [1], rounds + [3]) and [4] leaving the gold mountain
	public static string[] ChineseString_Game = new string[] { "", "个皇冠", "收集", "回合内通关", "确定离开金山吗？" };
	//[0]-[7] roles 1001-1008 (also weapon types 1-8), [8] equipment type 98, [9] type 99 (the princess)
	public static string[] ChineseString_RoleName = new string[] {
		"剑士", "弓箭手", "枪兵", "魔法师", "忍者", "火枪手", "武僧", "执行官", "通用", "公主"
	};
	//cloth effect before "+value": [0] wind, [1] fire, [2] thunder, [3] earth, [4] none
	public static string[] ClothEffection = new string[] { "风属性加成", "火属性加成", "雷属性加成", "土属性加成", "无属性加成" };
	//cloth Property 3-6 (fire, wind, earth, thunder)
	public static string[] DressProperty = new string[] { "火属性", "风属性", "土属性", "雷属性" };
	//体力与道具: [6]-[9] buff items 11009-11012, [13] + price + [14]/PopText[9]/GoldMountain[0],
	//[11] alone or + stamina + [12]
	public static string[] EnergyRecharge = new string[] {
		"当前体力：", "购买后体力：", "", "", "购买道具：",
		"", "能量提升", "攻击提升", "生命提升", "额外复活",
		"道具数量不足，是否购买？", "确定离开本关吗？", "点体力不予返还", "是否花费", "红钻购买",
		"免费", "", "免费"
	};
	//[0]/[1] short stat names, [3]/[4] the same in the bag, [2] cloth
	public static string[] equipmentProperty = new string[] { "攻击", "生命", "效果", "攻击力", "生命值" };
	//主地图提示
	public static string[] FieldShowCN = new string[] {
		"", "", "", "等级不足，竞技场尚未开启", "等级不足，劫镖尚未开启",
		"等级不足，金山尚未开启", "", "", "体力不足", "扫荡功能已开启",
		"敬请期待"
	};
	public static string[] FriendVar = new string[] { "好友申请已发送", "好友已删除" };
	//结算: rounds + [0], [1] + crowns + [2], [4]-[7] reward labels
	public static string[] GameOverVar = new string[] { "回合内通关", "收集", "个皇冠", "", "稀有奖励", "通关奖励", "金币", "红钻" };
	public static string[] GameStart = new string[] { "请先选择一名助战伙伴" };
	//after "是否花费" + red coins
	public static string[] GoldMountain = new string[] { "红钻进入金山？" };
	public static string[] Haoyou = new string[] { "确定要删除该好友吗？" };
	//登录与绑定
	public static string[] LoginVariable = new string[] {
		"", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "您的游客账号尚未绑定，是否先绑定该账号？", "绑定成功，请牢记您的账号和密码", "账号不能包含中文", "绑定成功"
	};
	//抽奖: [3] takes the draw count as {0}
	public static string[] LottertyVar = new string[] { "红钻已足够抽奖，去试试手气吧！", "去抽奖", "已拥有该伙伴，已转化为灵魂", "抽奖{0}次，祝你好运！" };
	//邮件与活动按钮
	public static string[] MailVar = new string[] { "已接受", "已领取", "领取", "接受", "", "激活码已使用" };
	//main map button labels
	public static string[] MainmapLabelShow = new string[] { "队伍", "背包", "铁匠铺", "强化", "抽奖", "任务", "邮件", "活动" };
	public static string[] MaxValue = new string[] { "攻击", "生命", "最大攻击", "最大生命" };
	//role element for role_property 1-4
	public static string[] MemberProperty = new string[] { "火", "风", "土", "雷" };
	public static string[] MemberQuene = new string[] { "", "", "", "", "已满" };
	//[21] prefix of an award name, [22] level suffix
	public static string[] MissionTarget = new string[] {
		"", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", "", "", "",
		"", "获得", "级"
	};
	//[0]-[10] Chinese numbers, [11] level suffix, [12] unit after an item amount, [13] star suffix
	public static string[] NumToChinese = new string[] {
		"零", "一", "二", "三", "四", "五", "六", "七", "八", "九",
		"十", "级", "个", "星"
	};
	//opened area, in FieldShowPopup order (gold mountain, arena, escort robbery)
	public static string[] OpenLandShow = new string[] { "金山已开启", "竞技场已开启", "劫镖已开启" };
	//物品信息 titles
	public static string[] popInfo = new string[] { "星级", "适用职业", "所属职业", "描述", "", "", "强化经验", "波次：", "适用职业" };
	//[9] after "是否花费" + red coins
	public static string[] PopText = new string[] {
		"", "红钻不足", "蓝钻不足", "现在退出将判定为失败，确定退出吗？", "",
		"", "", "网络异常，请稍后重试", "今日进入次数已用完", "红钻复活？"
	};
	public static string[] PopUpTitle = new string[] { "", "奖励内容：" };
	//劫镖: [0] takes the refresh price as {0}, [1] the sign-in count as {0}
	public static string[] Robbot = new string[] { "是否花费{0}红钻刷新劫镖目标？", "累计签到{0}次", "今日劫镖次数已用完", "继续战斗" };
	//sell result: [4] + count + [5] + name + stars, [6] + coins + [7]
	public static string[] SaleEquipVar = new string[] { "", "", "", "", "出售", "件", "共获得", "金币" };
	//扫荡: [0] + times + [1], [5] is a one-character separator (the drop list cuts its last character)
	public static string[] SaoDangVar = new string[] {
		"第", "次扫荡", "武器碎片：", "饰品碎片：", "战袍碎片：",
		" ", "武器碎片已满，扫荡停止", "战袍碎片已满，扫荡停止", "饰品碎片已满，扫荡停止", "体力不足，扫荡停止",
		"扫荡中", "开始扫荡", "", "背包已满，请先整理背包"
	};
	public static string[] SellText = new string[] { "确定要出售这件装备吗？" };
	//share text for ShareType 1-7; types 1, 3 and 5 take two values
	public static string[] ShareTitle = new string[] {
		"我获得了极品装备{0}！快来一起玩吧，邀请码：{1}",
		"我击败了强大的BOSS！快来一起玩吧，邀请码：{0}",
		"我获得了新伙伴{0}！快来一起玩吧，邀请码：{1}",
		"我达成了新成就，快来挑战吧！{0}",
		"我的等级已达到{0}级！快来一起玩吧，邀请码：{1}",
		"快来和我一起玩吧，我的邀请码：{0}",
		"我成为了尊贵的VIP玩家！快来一起玩吧，邀请码：{0}"
	};
	//[2] level suffix
	public static string[] ShowEngText = new string[] { "体力不足，是否花费30红钻补充体力？", "红钻不足，是否前往充值？", "级" };
	//技能升级: [0] role name, [1] level name, [4] player level
	public static string[] SkillDesc = new string[] {
		"{0}的专属技能", "升级至{0}", "金币不足，无法升级技能", "技能已达到最高等级", "玩家等级达到{0}级后才能继续升级该技能"
	};
	//skill level names for levels 1-9, [9] a skill the player does not own
	public static string[] SkillLevel = new string[] { "一级", "二级", "三级", "四级", "五级", "六级", "七级", "八级", "九级", "未获得" };
	//铁匠铺: charge, engulf and evolution messages
	public static string[] SmithyVar = new string[] {
		"确定要为该装备充能吗？", "", "确定要熔炼选中的材料吗？", "熔炼成功", "请先放入要强化的装备",
		"", "", "", "确定要进化该装备吗？", "",
		"该装备经验已满，无法充能", "碎片不足，无法充能", "该装备经验已满，无法继续熔炼", "材料类型不符", "道具不能放入此处",
		"金币不足", "装备经验未满，无法进化", "进化材料不足", "金币不足，无法进化", "",
		"充能成功", "材料中有已强化的装备，确定要熔炼吗？", "进化将消耗已强化的材料，确定要进化吗？", "请先放入要充能的装备", "请先放入要进化的装备",
		"该装备正在强化，不能作为材料", "该材料已放入", "已装备的装备不能作为材料", "该装备已达到最高等级", "该装备已达到最高等级",
		"该装备无法继续进化", "没有可用的熔炼材料"
	};
	public static string[] Stengthening = new string[] {
		"", "", "红钻不足", "", "",
		"", "", "", "", "金币不足，无法升级",
		"伙伴等级不能超过玩家等级", "", "", "灵魂不足", "魂阶已满或玩家等级不足22级"
	};
	public static string[] systemAlertArr = new string[] { "网络连接失败，请稍后重试", "该职业无法使用此装备" };
	public static string[] Tips = new string[] { "需要下载新的游戏资源，是否立即下载？", "充值成功", "", "订单已提交，请稍候" };
	//promotion popup titles
	public static string[] TKVar = new string[] { "", "", "装备已满级", "获得新装备", "获得新饰品", "获得新战袍", "获得新道具" };
	//VIP perks ({0} the amount), [14] the tier, [15] the amount left and the next tier
	public static string[] VipDesc = new string[] {
		"", "", "", "每日可购买体力次数增加{0}次", "每日进入金山次数增加{0}次",
		"竞技场冷却时间减少{0}分钟", "竞技场获得灵魂增加{0}%", "战斗获得材料增加{0}%", "熔炼消耗金币减少{0}%", "进化消耗金币减少{0}%",
		"每日劫镖次数增加{0}次", "每日免费红钻抽奖{0}次", "每日免费复活{0}次", "签到奖励增加{0}%", "VIP{0}特权",
		"再充值{0}元即可成为VIP{1}"
	};
}
