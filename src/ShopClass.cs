/*
 * Loads the shop's goods into two static lists, once when the class is first used and again
 * whenever GetShopShelfInfo or either shelf method is called. Each shelf method asks
 * SysFunctionClass for bag entries of one type and copies each entry into a GoodsItemStruct,
 * parsing the numeric fields with int.Parse. Only goods whose status is 1 are kept.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;

public class ShopClass {

	public static List<GoodsItemStruct> BuffSet;
	public static List<GoodsItemStruct> RedTicketsSet;
	
	/// <summary>
	/// A static constructor runs before the first access to any static member, so both lists are
	/// filled before a caller reads them.
	/// </summary>
	static ShopClass(){
		GetShopShelfInfo();
	}
		
	public static void GetShopShelfInfo(){
		GetBuffShelfInfo();
		GetRedTicketsShelfInfo();
	}
	
	public static void GetBuffShelfInfo(){
		// A new list replaces the old one, so a reload does not add duplicates to earlier goods.
		BuffSet=new List<GoodsItemStruct>();
		List<StructBagList> itemBag=SysFunctionClass.GetShopItemByType("2");
        foreach(StructBagList tempBag in itemBag) {
			GoodsItemStruct tempGoods;
			tempGoods=new GoodsItemStruct();
			tempGoods.GoodsID=int.Parse(tempBag.bag_id);
			// Amount comes from a second lookup by the same id, not from the bag entry; int.Parse
			// throws on any field that is not a plain integer.
			tempGoods.Amount=int.Parse(SysFunctionClass.GetShopItemById(tempBag.bag_id).item_amount);
			tempGoods.Status=int.Parse(tempBag.for_sale);
			tempGoods.Name=tempBag.bag_name;
			tempGoods.PayType=int.Parse(tempBag.pay_type);
			tempGoods.Price=int.Parse(tempBag.price);
			tempGoods.Desciption=tempBag.description;
			tempGoods.Icon=tempBag.bag_icon;
			
			if(tempGoods.Status==1)
				BuffSet.Add(tempGoods);
		}
	}
	public static void GetRedTicketsShelfInfo(){
		RedTicketsSet=new List<GoodsItemStruct>();
		List<StructBagList> itemBag=SysFunctionClass.GetShopItemByType("3");
        foreach(StructBagList tempBag in itemBag) {
			GoodsItemStruct tempGoods;
			tempGoods=new GoodsItemStruct();
			tempGoods.GoodsID=int.Parse(tempBag.bag_id);
			tempGoods.Amount=int.Parse(SysFunctionClass.GetShopItemById(tempBag.bag_id).item_amount);
			tempGoods.Status=int.Parse(tempBag.for_sale);
			tempGoods.Name=tempBag.bag_name;
			tempGoods.PayType=int.Parse(tempBag.pay_type);
			tempGoods.Price=int.Parse(tempBag.price);
			tempGoods.Desciption=tempBag.description;
			tempGoods.Icon=tempBag.bag_icon;
			
			if(tempGoods.Status==1)
				RedTicketsSet.Add(tempGoods);
		}
	}
}
