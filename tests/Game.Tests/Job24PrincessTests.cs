using System.Linq;
using UnityEngine;
using Xunit;
using static UiPrefabs;

// Job 24: the princess: her dress model (UIprincessDress, from the equipment bundle of the cloth's model) and her detail
// panel (UIPrincessDetail: the worn cloth's bonus, star frame and icon, and the cloth's detail box).
public class Job24PrincessTests : GameTest
{
	GameObject root;

	public Job24PrincessTests()
	{
		LoggedIn();
		root = new GameObject("UI Root");
	}

	[Fact]
	public void DetailShowsTheWornClothAndOpensItsBox()
	{
		Assert.Equal(99001, PlayerClass.Global_CurrentClothId); // worn by the captain in the player's data
		StructPlayerEquipmentList spare = PlayerClass.Global_EquipmentList.Find(e => e.id == "503");
		spare.used_status = "0";
		spare.equipment_level = "2";
		spare.id = "506";
		PlayerClass.Global_EquipmentList.Insert(0, spare); // an unworn copy at level 2, listed before the worn one
		Prefab("Prefabs/EquipmentIcon/31001", go => go.AddComponent<UISprite>()); // no icon of its own: the first one is shown
		IconPrefabs("item");
		Prefab("Prefabs/nornetro/MemberCenter/EquipDetailInfo", p => {
			UIEquipDetailController d = p.AddComponent<UIEquipDetailController>();
			d.nameLabel = Widget<UILabel>(p, "Name");
			d.qhdengjiLabel = d.jinyanLabel = d.explabel = d.ptValue = Widget<UILabel>(p, "Label");
			d.gongjiShowLabel = Widget<UILabel>(p, "PropertyName");
			d.gongjiLabel = Widget<UILabel>(p, "Property");
			d.zhiyeLabel = Widget<UILabel>(p, "Career");
			d.jinyanSprite = d.ptSprite = Widget<UISprite>(p, "Sprite");
			d.starList = Enumerable.Range(0, 5).Select(i => Child(p, "Star" + i)).ToArray();
			d.icon = Widget<equipIcon>(p, "Icon");
			d.icon.icon_bk = d.icon.gameObject.AddComponent<UISprite>();
		});
		GameObject go = Child(root, "PrincessDetail");
		go.SetActive(false);
		UIPrincessDetail detail = go.AddComponent<UIPrincessDetail>();
		detail.PrincessName = Widget<UILabel>(go, "Name");
		detail.PrincessCareen = Widget<UILabel>(go, "Career");
		detail.PrincessEffection = Widget<UILabel>(go, "Effect");
		detail.PrincessClothBG = Widget<UISprite>(Child(go, "Cloth"), "BG");
		detail.EventHandle = UIEventListener.Get(Child(go, "Button"));
		go.SetActive(true);
		EngineHost.Step();
		NoErrors();
		Assert.Equal("\u52c7\u8005", detail.PrincessName.text);
		Assert.Equal(ChineseConfig.ChineseString_RoleName[9], detail.PrincessCareen.text);
		Assert.Equal(ChineseConfig.ClothEffection[1] + "+5", detail.PrincessEffection.text); // the worn fire cloth at level 1
		Assert.Equal("ICON_Three_D", detail.PrincessClothBG.spriteName);
		Assert.Equal(4, go.transform.Find("Cloth/31001(Clone)").GetComponent<UISprite>().depth);

		Click(detail.EventHandle.gameObject);
		NoErrors();
		UIEquipDetailController box = root.GetComponentInChildren<UIEquipDetailController>();
		Assert.Equal("\u516c\u4e3b\u6218\u888d", box.nameLabel.text);
		Assert.Equal(ChineseConfig.DressProperty[0] + "+5", box.gongjiLabel.text);
		Assert.False(box.starList[3].activeSelf);
	}

	[Fact]
	public void DressIsLoadedFromItsBundleKeptAndTakenOff()
	{
		Prefab("AssetBundle/99001", go => go.AddComponent<Animator>()); // the cloth model inside the bundle
		NetworkRes.NetworkResources.Clear(); // no bundle kept from before
		GameObject model = Child(root, "p001");
		UIprincessDress dress = model.AddComponent<UIprincessDress>();

		dress.DressId = "99001";
		EngineHost.RunUntil(() => dress.Dress != null || EngineHost.Errors.Count > 0);
		NoErrors();
		Assert.Equal("99001(Clone)", dress.Dress.name);
		Assert.Same(model.transform, dress.Dress.transform.parent);
		Assert.Same(dress.Dress.GetComponent<Animator>(), model.GetComponent<modelSkillController>().myAm);
		Assert.Single(GameServerHost.Requests, r => r.StartsWith("GET /Equip/99001.assetbundle"));

		GameObject first = dress.Dress;
		dress.DressId = "99001"; // the bundle is kept: no second download
		EngineHost.Step();
		Assert.True(first == null);
		Assert.False(dress.Dress == null);
		Assert.Single(model.GetComponents<modelSkillController>());
		Assert.Single(GameServerHost.Requests, r => r.Contains("/Equip/"));

		dress.DressId = string.Empty; // no dress: model and its animation go
		EngineHost.Step();
		NoErrors();
		Assert.True(dress.Dress == null);
		Assert.Null(model.GetComponent<modelSkillController>());
	}
}
