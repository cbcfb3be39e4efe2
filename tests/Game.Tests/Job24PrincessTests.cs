using System.Linq;
using UnityEngine;
using Xunit;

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
		Prefab("Prefabs/EquipmentIcon/31001", typeof(UISprite)); // no icon of its own: the first one is shown
		Prefab("Prefabs/IconPrefabs/item", typeof(UISprite));
		UiPrefabs.Build("Prefabs/nornetro/MemberCenter/EquipDetailInfo", p => {
			UIEquipDetailController d = p.AddComponent<UIEquipDetailController>();
			d.nameLabel = InitDataScene.Child(p, "Name").AddComponent<UILabel>();
			d.qhdengjiLabel = d.jinyanLabel = d.explabel = d.ptValue = InitDataScene.Child(p, "Label").AddComponent<UILabel>();
			d.gongjiShowLabel = InitDataScene.Child(p, "PropertyName").AddComponent<UILabel>();
			d.gongjiLabel = InitDataScene.Child(p, "Property").AddComponent<UILabel>();
			d.zhiyeLabel = InitDataScene.Child(p, "Career").AddComponent<UILabel>();
			d.jinyanSprite = d.ptSprite = InitDataScene.Child(p, "Sprite").AddComponent<UISprite>();
			d.starList = Enumerable.Range(0, 5).Select(i => InitDataScene.Child(p, "Star" + i)).ToArray();
			d.icon = InitDataScene.Child(p, "Icon").AddComponent<equipIcon>();
			d.icon.icon_bk = d.icon.gameObject.AddComponent<UISprite>();
		});
		GameObject go = InitDataScene.Child(root, "PrincessDetail");
		go.SetActive(false);
		UIPrincessDetail detail = go.AddComponent<UIPrincessDetail>();
		detail.PrincessName = InitDataScene.Child(go, "Name").AddComponent<UILabel>();
		detail.PrincessCareen = InitDataScene.Child(go, "Career").AddComponent<UILabel>();
		detail.PrincessEffection = InitDataScene.Child(go, "Effect").AddComponent<UILabel>();
		detail.PrincessClothBG = InitDataScene.Child(InitDataScene.Child(go, "Cloth"), "BG").AddComponent<UISprite>();
		detail.EventHandle = UIEventListener.Get(InitDataScene.Child(go, "Button"));
		go.SetActive(true);
		EngineHost.Step();
		NoErrors();
		Assert.Equal("\u52c7\u8005", detail.PrincessName.text);
		Assert.Equal(ChineseConfig.ChineseString_RoleName[9], detail.PrincessCareen.text);
		Assert.Equal(ChineseConfig.ClothEffection[1] + "+5", detail.PrincessEffection.text); // fire cloth at level 1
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
		GameObject cloth = InitDataScene.Prefab("AssetBundle/99001"); // the cloth model inside the bundle
		cloth.AddComponent<Animator>();
		NetworkRes.NetworkResources.Clear(); // no bundle kept from before
		GameObject model = InitDataScene.Child(root, "p001");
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
