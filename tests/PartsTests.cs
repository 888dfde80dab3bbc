/*
 * Builds single display and scene components by hand on new GameObjects, wires their fields to
 * child parts, and checks what they show or how they move as host time passes. Part makes a named
 * child that holds a component. Off measures the angle between a transform's rotation and a set of
 * Euler angles, and Facing asserts that this angle is under half a degree. Each test starts with
 * TestKit.Fresh, and tests that wire fields run a Host.Frame before using the component.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	/// <summary>
	/// Each part is its own child object, so setting one part's active state leaves the others as
	/// they are.
	/// </summary>
	static T Part<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	static float Off(Vector3 euler, Transform t)
	{
		Quaternion a = t.rotation, b = Quaternion.Euler(euler);
		// For unit quaternions, the absolute dot product is the cosine of half the angle between
		// them. Abs treats q and -q alike, and Min keeps rounding above 1 from making Acos return
		// NaN. Example: a 90 degree difference gives a dot of about 0.707, so 2 × 45 = 90.
		return 2f * MathF.Acos(Math.Min(1f, Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w))) * 180f / MathF.PI;
	}

	static void Facing(Vector3 euler, Transform t)
	{
		Assert.True(Off(euler, t) < 0.5f, euler + " vs " + t.eulerAngles);
	}

	[Fact]
	public void ItemCellShowsHandbookAndBagItems()
	{
		TestKit.Fresh();
		var go = new GameObject("Cell");
		var cell = go.AddComponent<ItemPrefab>();
		cell.logoImage = Part<Image>(go, "Logo");
		cell.pieceBg = Part<Image>(go, "PieceBg");
		cell.numText = Part<Text>(go, "Num");
		// The frame lets the component start up before any data is read into it.
		Host.Frame();
		UserdataController.SetHandbookNum("Sword2", 3);
		var piece = new HandbookData { tag = "Sword2", name = "Sword-Lv2", synthesizeNum = 10, intro = "Sword piece" };

		// A piece not yet enabled shows owned / needed, built from the stored 3 and synthesizeNum
		// 10, with a gray logo and the piece background hidden.
		cell.ReadHandbookData(0, piece, false);
		Assert.Equal(("3 / 10", false, "Sword piece"), (cell.numText.text, cell.pieceBg.gameObject.activeSelf, cell.intro));
		Assert.Equal(Color.gray, cell.logoImage.color);
		Assert.NotNull(cell.logoImage.sprite);
		piece.isEnabled = true;
		// Once enabled, and read with true, it shows only the owned count, a white logo and the
		// piece background.
		cell.ReadHandbookData(0, piece, true);
		Assert.Equal(("3", true), (cell.numText.text, cell.pieceBg.gameObject.activeSelf));
		Assert.Equal(Color.white, cell.logoImage.color);

		cell.ReadItemData(1, new ItemData { name = "Bread", num = 2 }, true);
		Assert.Equal(("2", true, false), (cell.numText.text, cell.logoImage.gameObject.activeSelf, cell.pieceBg.gameObject.activeSelf));
		// A handbook item read with false shows an empty count and a gray logo.
		cell.ReadItemData(1, new ItemData { name = "Sword-Lv2", num = 3, isHandbook = true }, false);
		Assert.Equal(("", true), (cell.numText.text, cell.numText.gameObject.activeSelf));
		Assert.Equal(Color.gray, cell.logoImage.color);
		// A null item and a zero-count item both clear a slot; the slot is refilled first each
		// pass, so the clearing is really tested.
		foreach (var none in new[] { null, new ItemData { name = "Bread", num = 0 } })
		{
			cell.ReadItemData(1, new ItemData { name = "Bread", num = 2 }, true);
			cell.ReadItemData(2, none, true);
			Assert.Equal(("", false, false), (cell.numText.text, cell.numText.gameObject.activeSelf, cell.logoImage.gameObject.activeSelf));
		}
	}

	[Fact]
	public void SmallCellsShowLogoAndCount()
	{
		TestKit.Fresh();
		var go = new GameObject("Cells");
		var prize = go.AddComponent<PrizeItemPrefab>();
		prize.logoImage = Part<Image>(go, "PrizeLogo");
		prize.numText = Part<Text>(go, "PrizeNum");
		var card = go.AddComponent<CardUseItemPrefab>();
		card.logoImage = Part<Image>(go, "CardLogo");
		card.numText = Part<Text>(go, "CardNum");
		var synth = go.AddComponent<SynthesizeItemPrefab>();
		synth.logoImage = Part<Image>(go, "SynthLogo");
		var bar = go.AddComponent<UIPropBarItem>();
		bar.itemLogo = Part<Image>(go, "BarLogo");
		bar.itemNumText = Part<Text>(go, "BarNum");
		// The synthesize cell is read before the first frame and still shows its logo after it.
		synth.ReadItemData("bread", "Bread");
		Host.Frame();

		prize.ReadItemData("Coin", 30);
		Assert.Equal("30", prize.numText.text);
		Assert.NotNull(prize.logoImage.sprite);
		card.ReadItemData(new HandbookData { name = "Cop Card", num = 4 });
		Assert.Equal("4", card.numText.text);
		Assert.NotNull(card.logoImage.sprite);
		// A zero count leaves the text empty.
		card.ReadItemData(new HandbookData { name = "Cop Card", num = 0 });
		Assert.Equal("", card.numText.text);

		Assert.True(synth.logoImage.gameObject.activeSelf);
		Assert.NotNull(synth.logoImage.sprite);
		// An unknown name hides the logo.
		synth.ReadItemData("none", "No Such Item");
		Assert.False(synth.logoImage.gameObject.activeSelf);

		bar.RefreshInfo(2, new ItemData { name = "Bread", num = 3 });
		Assert.Equal((2, "3", true, true), (bar.index, bar.itemNumText.text, bar.itemLogo.gameObject.activeSelf, bar.itemNumText.gameObject.activeSelf));
		Assert.NotNull(bar.itemLogo.sprite);
		// A null item empties the count and hides both the logo and the count.
		bar.RefreshInfo(2, null);
		Assert.Equal(("", false, false), (bar.itemNumText.text, bar.itemLogo.gameObject.activeSelf, bar.itemNumText.gameObject.activeSelf));
	}

	[Fact]
	public void GearCellShowsAMysteryOffer()
	{
		TestKit.Fresh();
		// The object is given a mystery gear cell's name before its fields are wired.
		var go = new GameObject("Toggle(MysteryGearCell)(Clone)");
		var gear = go.AddComponent<GearPrefab>();
		gear.logoImg = Part<Image>(go, "Logo");
		gear.nameT = Part<Text>(go, "Name");
		gear.costT = Part<Text>(go, "Cost");
		gear.mysteryGear_discountT = Part<Text>(go, "Discount");
		gear.mysteryGear_discountObj = gear.mysteryGear_discountT.gameObject;
		Host.Frame();

		// A discount of 80 is shown as 20% (100 − 80), while a discount of 100 hides the label.
		gear.InitGearInfo(new MysteryItemData { name = "Gem-Lv1", curnum = 2, curprice = 16, curdiscount = 80 });
		Assert.Equal(("Gem-Lv1 x 2", "16", true, "20%"), (gear.nameT.text, gear.costT.text, gear.mysteryGear_discountObj.activeSelf, gear.mysteryGear_discountT.text));
		Assert.NotNull(gear.logoImg.sprite);
		// Each call lowers the count by one; at zero the name reads "-none", and further calls
		// keep the count at 0.
		gear.SubMysteryCurItemNum();
		Assert.Equal("Gem-Lv1 x 1", gear.nameT.text);
		gear.SubMysteryCurItemNum();
		gear.SubMysteryCurItemNum();
		Assert.Equal(("Gem-Lv1 -none", 0), (gear.nameT.text, gear.mystertItem_num));
		gear.InitGearInfo(new MysteryItemData { name = "Gem-Lv2", curnum = 1, curprice = 20, curdiscount = 100 });
		Assert.False(gear.mysteryGear_discountObj.activeSelf);
	}

	[Fact]
	public void PoppedMessageRisesFadesAndGoes()
	{
		TestKit.Fresh();
		var prefab = Host.Prefab("PopMsg");
		prefab.AddComponent<UIPopMsgPrefab>().msgText = Part<Text>(prefab, "Text");
		var go = new GameObject("UIMessageManager");
		var manager = go.AddComponent<UIMessageManager>();
		manager.systemMsgText = Part<Text>(go, "System");
		manager.chatMsgText = Part<Text>(go, "Chat");
		manager.popMsgPrefab = prefab;
		manager.popParentPlay = new GameObject("PlayNode");
		Host.Frame();

		// The pop starts at y 50, rises to 150 and scales to 1.1 by 0.75 seconds while fading to
		// alpha 0, and is destroyed between 1.1 and 1.25 seconds.
		manager.PopOneMessage("Got a key", manager.popParentPlay);
		var pop = manager.popParentPlay.transform.GetChild(0);
		var text = pop.GetComponent<UIPopMsgPrefab>().msgText;
		Assert.Equal("Got a key", text.text);
		Assert.Equal(50f, pop.localPosition.y);
		Host.Run(0.3f);
		Assert.InRange(pop.localPosition.y, 51f, 149f);
		Assert.InRange(pop.localScale.x, 1.01f, 1.09f);
		Assert.Equal(1f, text.crossFadeAlpha);
		Host.Run(0.45f);
		Assert.Equal(new Vector3(0f, 150f, 0f), pop.localPosition);
		Assert.Equal(Vector3.one * 1.1f, pop.localScale);
		Assert.Equal(0f, text.crossFadeAlpha);
		Host.Run(0.35f);
		Assert.True(pop.gameObject != null);
		Host.Run(0.15f);
		Assert.True(pop.gameObject == null);
	}

	[Fact]
	public void ScrollersMoveTheTextureAndTheObject()
	{
		TestKit.Fresh();
		var go = new GameObject("Water");
		go.AddComponent<MeshRenderer>();
		var uv = go.AddComponent<ScrollUV>();
		uv.speed_x = 0.5f;
		Host.Run(1f);
		// Rounding to three places absorbs float drift in the offset that builds up over the
		// frames.
		Vector2 offset = go.GetComponent<Renderer>().material.mainTextureOffset;
		Assert.Equal((2f, -4f), ((float)Math.Round(offset.x, 3), (float)Math.Round(offset.y, 3)));

		TestKit.Fresh();
		go = new GameObject("Sea");
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ScrollWave>().speed_x = 1f;
		var mat = go.GetComponent<Renderer>().material;
		// In total time: at 1.6 seconds the offset is near (1, −1) and y near 1; at 3.15 x is back
		// near 0 and y near 2; at 6.3 y is back near 0.
		Host.Run(1.6f);
		Assert.InRange(mat.mainTextureOffset.x, 0.9f, 1.1f);
		Assert.InRange(mat.mainTextureOffset.y, -1.1f, -0.9f);
		Assert.InRange(go.transform.localPosition.y, 0.9f, 1.2f);
		Host.Run(1.55f);
		Assert.InRange(mat.mainTextureOffset.x, -0.1f, 0.1f);
		Assert.InRange(go.transform.localPosition.y, 1.9f, 2.1f);
		Host.Run(3.15f);
		Assert.InRange(go.transform.localPosition.y, -0.1f, 0.1f);
	}

	[Fact]
	public void SpinnersKeepTurning()
	{
		TestKit.Fresh();
		var loading = new GameObject("LoadingImg").AddComponent<LoadingImg>().transform;
		var player = new GameObject("PlayerInBag").AddComponent<PlayerInBagRotate>().transform;
		// Every three seconds the loading image turns −405 degrees about z and the bag player 180
		// degrees about y; Facing compares rotations, so wrapped angles still match.
		Host.Run(3f);
		Facing(new Vector3(0, 0, -405), loading);
		Facing(new Vector3(0, 180, 0), player);
		Host.Run(3f);
		Facing(new Vector3(0, 0, -810), loading);
		Facing(new Vector3(0, 360, 0), player);
		Host.Run(3f);
		Facing(new Vector3(0, 0, -1215), loading);
		Facing(new Vector3(0, 540, 0), player);
	}

	[Fact]
	public void TestweenMovesTurnsAndRestarts()
	{
		TestKit.Fresh();
		var t = new GameObject("Tween").AddComponent<testween>().transform;
		// In total time: moving between 0 and −20 on x and facing forward at 30 seconds, at (−20,
		// 0, 0) and turning at 64, facing 180 at 74, at (100, −1, 0) at 90, then back between 0
		// and −20 facing forward at 102.
		Host.Run(30f);
		Assert.InRange(t.position.x, -19.9f, -0.1f);
		Facing(Vector3.zero, t);
		Host.Run(34f);
		Assert.Equal(new Vector3(-20, 0, 0), t.position);
		Assert.InRange(Off(Vector3.zero, t), 1f, 179f);
		Host.Run(10f);
		Facing(new Vector3(0, 180, 0), t);
		Assert.InRange(t.position.x, -19.9f, 99.9f);
		Host.Run(16f);
		Assert.Equal(new Vector3(100, -1, 0), t.position);
		Facing(new Vector3(0, 180, 0), t);
		Host.Run(12f);
		Assert.InRange(t.position.x, -19.9f, -0.1f);
		Facing(Vector3.zero, t);
	}

	[Fact]
	public void AudiosPlayOnTheirSources()
	{
		TestKit.Fresh();
		var go = new GameObject("NetworkPlayer");
		var audios = go.AddComponent<JBAudios>();
		audios.audioSource = go.AddComponent<AudioSource>();
		audios.audioSourceBeAttacked = Part<AudioSource>(go, "Hit");
		audios.eat = new AudioClip { name = "eat" };
		audios.beAttack = new AudioClip { name = "beAttack" };
		Host.Frame();

		// The walk clip is never set, so playing it adds nothing; each source records only its own
		// clip, and each play prints "[Sound] " plus the clip name.
		audios.PlayOneShot(audios.eat);
		audios.PlayOneShot(audios.walk);
		audios.PlayOneShotBeAttacked();
		Assert.Equal(new[] { audios.eat }, audios.audioSource.played);
		Assert.Equal(new[] { audios.beAttack }, audios.audioSourceBeAttacked.played);
		Assert.Equal("[Sound] eat\n[Sound] beAttack\n", TestKit.Printed.Replace("\r", ""));
		// With both sources null, the calls do not throw and print nothing more.
		audios.audioSource = null;
		audios.audioSourceBeAttacked = null;
		audios.PlayOneShot(audios.eat);
		audios.PlayOneShotBeAttacked();
		Assert.Equal("[Sound] eat\n[Sound] beAttack\n", TestKit.Printed.Replace("\r", ""));
	}
}
