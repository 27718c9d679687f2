/*
 * Runs PlayMaker actions, buttons and the inventory scripts through frames and checks their
 * visible results. FSMs are built in code from states, transitions and the actions made by Alpha
 * and Tutorial, which call Reset before setting fields as the editor would. The inventory tests
 * build InvDatabase items with Item, equip them through EquipItems, InvEquipment and
 * InvAttachmentPoint, and move them with slot widgets and the shared held item. Warnings are read
 * from the base class's Log and failures from Host.Exceptions. Dispose restores the static
 * tutorial flag that some tests turn off.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class PlayMakerInventoryTests : SceneTest
{
	public override void Dispose()
	{
		NGUISpriteFadeOutWithPlanetHealth.ShowTutorial = true;
		base.Dispose();
	}

	static void Click(Component button)
	{
		// Sends OnClick, the message a button click delivers.
		button.SendMessage("OnClick");
	}

	// An action as the editor adds it (Reset), then its fields set in the inspector.
	static FsmStateAction Alpha(bool renderer, FsmOwnerDefault target, FsmFloat alpha, bool everyFrame)
	{
		// renderer chooses RendererSetColour over NguiSpriteSetAlpha. A null target is assigned as
		// it is, and the tests then expect the action to work on the FSM's own object.
		if (renderer)
		{
			RendererSetColour action = new RendererSetColour();
			action.Reset();
			action.gameObject = target;
			action.alpha = alpha;
			action.everyFrame = everyFrame;
			return action;
		}
		NguiSpriteSetAlpha sprite = new NguiSpriteSetAlpha();
		sprite.Reset();
		sprite.gameObject = target;
		sprite.alpha = alpha;
		sprite.everyFrame = everyFrame;
		return sprite;
	}

	static SetTutorial Tutorial(bool on)
	{
		SetTutorial action = new SetTutorial();
		action.Reset();
		action.on = on;
		return action;
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		Host.KeepAsPrefab(prefab);
		return prefab;
	}

	/// <summary>
	/// id16 is the item's number within its database; the level bounds default to 1–50.
	/// </summary>
	static InvBaseItem Item(int id16, string name, InvBaseItem.Slot slot, int minLevel = 1, int maxLevel = 50)
	{
		InvBaseItem item = new InvBaseItem();
		item.id16 = id16;
		item.name = name;
		item.iconName = name + " icon";
		item.slot = slot;
		item.minItemLevel = minLevel;
		item.maxItemLevel = maxLevel;
		return item;
	}

	static int Children(Component parent)
	{
		return parent.transform.childCount;
	}

	[Fact]
	public void ButtonClickMovesTheFsmToAStateThatFadesItsSpriteThenEndsTheTutorial()
	{
		UISprite hint = Add<UISprite>("Hint");
		PlayMakerFSM fsm = hint.gameObject.AddComponent<PlayMakerFSM>();
		fsm.AddState("Shown");
		// Fading sets the hint's alpha once and finishes, so FINISHED carries the FSM on to Done,
		// which turns the tutorial off.
		fsm.AddState("Fading", Alpha(false, null, 0.25f, false));
		fsm.AddState("Done", Tutorial(false));
		fsm.AddTransition("Shown", "DISMISS", "Fading");
		fsm.AddTransition("Fading", PlayMakerFSM.FinishedEvent, "Done");
		ButtonFSMSendEvent button = Add<ButtonFSMSendEvent>("Dismiss");
		button.fsm = fsm;
		button.eventName = "DISMISS";

		// Before the click the hint is untouched at alpha 1. One frame after it, the FSM has run
		// Fading and Done, and no missing-object warning was logged.
		Frames(2);
		Assert.Equal("Shown", fsm.ActiveStateName);
		Assert.Equal(1f, hint.alpha);
		Click(button);
		Frames(1);

		Assert.Equal(0.25f, hint.alpha);
		Assert.Equal("Done", fsm.ActiveStateName);
		Assert.False(NGUISpriteFadeOutWithPlanetHealth.ShowTutorial);
		Assert.DoesNotContain("no gameObject", Log);
	}

	[Fact]
	public void AlphaActionsSetOnceOrEveryFrameAndWarnAndFinishWithoutObjectOrSprite()
	{
		foreach (bool renderer in new[] { false, true })
		{
			// Each pass checks only the log written since mark, so the two action types don't see
			// each other's warnings.
			int mark = Log.Length;
			UISprite panel = Add<UISprite>("Panel");
			UISprite badge = Add<UISprite>("Badge");
			GameObject plain = new GameObject("Plain");
			// The FsmFloat objects are shared with the actions, so changing Value later shows
			// whether an action reads it again.
			FsmFloat once = 0.4f;
			FsmFloat every = 0.5f;
			PlayMakerFSM fsm = panel.gameObject.AddComponent<PlayMakerFSM>();
			fsm.AddState("Once", Alpha(renderer, null, once, false));
			fsm.AddState("Every", Alpha(renderer, new FsmOwnerDefault(badge.gameObject), every, true));
			fsm.AddState("NoObject", Alpha(renderer, new FsmOwnerDefault(null), every, true));
			fsm.AddState("NoSprite", Alpha(renderer, new FsmOwnerDefault(plain), every, true));
			fsm.AddState("End");
			fsm.AddTransition("Once", "EVERY", "Every");
			fsm.AddTransition("Every", "NEXT", "NoObject");
			fsm.AddTransition("Every", PlayMakerFSM.FinishedEvent, "End");
			fsm.AddTransition("NoObject", PlayMakerFSM.FinishedEvent, "NoSprite");
			fsm.AddTransition("NoSprite", PlayMakerFSM.FinishedEvent, "End");

			Frames(1);
			Assert.Equal(0.4f, panel.alpha);
			// A run-once action ignores the later change to 0.9.
			once.Value = 0.9f;
			Frames(2);
			Assert.Equal(0.4f, panel.alpha);

			// Entering Every applies 0.5 at once, then follows the value each frame.
			fsm.SendEvent("EVERY");
			Assert.Equal(0.5f, badge.alpha);
			every.Value = 0.7f;
			Frames(1);
			Assert.Equal(0.7f, badge.alpha);
			Assert.Equal("Every", fsm.ActiveStateName);

			// After NEXT, NoObject and NoSprite each warn and finish, chaining to End without
			// touching either sprite. The badge keeps 0.7 and no exception is thrown.
			every.Value = 0.1f;
			fsm.SendEvent("NEXT");
			Frames(1);
			string log = Log.Substring(mark);
			Assert.Equal("End", fsm.ActiveStateName);
			Assert.Contains("no gameObject", log);
			Assert.Contains("no UILabel", log);
			Assert.Equal(0.7f, badge.alpha);
			Assert.Equal(0.4f, panel.alpha);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void ButtonSendsToItsFsmOrBroadcastsToAllOrWarnsWithoutOne()
	{
		PlayMakerFSM first = Add<PlayMakerFSM>("First");
		PlayMakerFSM second = Add<PlayMakerFSM>("Second");
		foreach (PlayMakerFSM fsm in new[] { first, second })
		{
			fsm.AddState("Idle");
			fsm.AddState("Went");
			fsm.AddTransition("Idle", "GO", "Went");
		}
		ButtonFSMSendEvent targeted = Add<ButtonFSMSendEvent>("Targeted");
		targeted.fsm = first;
		targeted.eventName = "GO";
		ButtonFSMSendEvent broadcast = Add<ButtonFSMSendEvent>("Broadcast");
		broadcast.fsm = first;
		// broadcast sends GO to every FSM, so it reaches second as well; none has no FSM and only
		// logs a warning.
		broadcast.broadcast = true;
		broadcast.eventName = "GO";
		ButtonFSMSendEvent none = Add<ButtonFSMSendEvent>("None");
		none.eventName = "GO";
		Frames(1);

		Click(targeted);
		Assert.Equal("Went", first.ActiveStateName);
		Assert.Equal("Idle", second.ActiveStateName);
		Click(broadcast);
		Assert.Equal("Went", second.ActiveStateName);
		Click(none);
		Assert.Contains("Cannot send message without a target FSM.", Log);
	}

	[Fact]
	public void SetTutorialTurnsTheFadingHintOffAndOnAndFinishes()
	{
		PlanetStatus.OverallScale = 0f;
		UIWidget hint = Add<NGUISpriteFadeOutWithPlanetHealth>("Hint").GetComponent<UIWidget>();
		PlayMakerFSM fsm = Add<PlayMakerFSM>("Tutorial");
		// Starting in Off turns the flag off, so the hint stays at alpha 0 for thirty frames.
		fsm.AddState("Off", Tutorial(false));
		fsm.AddState("On", Tutorial(true));
		fsm.AddState("Showing");
		fsm.AddTransition("Off", "ON", "On");
		fsm.AddTransition("On", PlayMakerFSM.FinishedEvent, "Showing");
		fsm.AddTransition("Showing", "OFF", "Off");

		Frames(30);
		Assert.Equal(0f, hint.alpha);
		// ON runs SetTutorial(true), which finishes at once, so the FSM is already in Showing when
		// SendEvent returns.
		fsm.SendEvent("ON");
		Assert.True(NGUISpriteFadeOutWithPlanetHealth.ShowTutorial);
		Assert.Equal("Showing", fsm.ActiveStateName);
		// Thirty frames raise the hint above 0.5; after OFF it must fall below half that.
		Frames(30);
		float shown = hint.alpha;
		Assert.True(shown > 0.5f, "alpha " + shown);
		fsm.SendEvent("OFF");
		Assert.False(NGUISpriteFadeOutWithPlanetHealth.ShowTutorial);
		Frames(30);
		Assert.True(hint.alpha < shown / 2, "alpha " + hint.alpha);
	}

	[Fact]
	public void EquipItemsAtStartEquipsKnownIdsAttachesThroughTheSlotsPointAndLeaves()
	{
		InvDatabase db = Add<InvDatabase>("Items");
		db.databaseID = 2;
		InvBaseItem sword = Item(1, "Sword", InvBaseItem.Slot.Weapon, 5, 9);
		sword.attachment = Prefab("Sword");
		db.items.Add(sword);
		db.items.Add(Item(2, "Buckler", InvBaseItem.Slot.Shield));
		EquipItems hero = Add<EquipItems>("Hero");
		InvAttachmentPoint hand = Add<InvAttachmentPoint>("Hand", hero.transform);
		hand.slot = InvBaseItem.Slot.Weapon;
		InvAttachmentPoint chest = Add<InvAttachmentPoint>("Chest", hero.transform);
		chest.slot = InvBaseItem.Slot.Body;
		// Full item IDs carry the database ID above bit 16 and id16 below it, so (2 << 16) | 1 =
		// 131073 is the sword in database 2. No item has id16 7, so resolving this ID logs an
		// error.
		int unknown = (2 << 16) | 7;
		hero.itemIDs = new[] { (2 << 16) | 1, (2 << 16) | 2, unknown };
		GameObject heroObject = hero.gameObject;

		// One frame equips the hero, adds InvEquipment and removes EquipItems. The sword's prefab
		// is attached to the weapon point only.
		Frames(1);

		InvEquipment equipment = heroObject.GetComponent<InvEquipment>();
		Assert.NotNull(equipment);
		InvGameItem wielded = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Same(sword, wielded.baseItem);
		// The level is drawn within the sword's 5–9 bounds.
		Assert.InRange(wielded.itemLevel, 5, 9);
		Assert.Equal("Buckler", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.Contains("Can't resolve the item ID of " + unknown, Log);
		Assert.Null(heroObject.GetComponent<EquipItems>());
		Assert.Equal(1, Children(hand));
		Assert.Equal(0, Children(chest));
	}

	[Fact]
	public void EquippedItemsDrawEveryQualityAndBothLevelEndsAndRandomItemsComeFromTheFirstDatabase()
	{
		InvDatabase first = Add<InvDatabase>("First");
		first.items.Add(Item(0, "Axe", InvBaseItem.Slot.Weapon, 3, 4));
		first.items.Add(Item(1, "Mail", InvBaseItem.Slot.Body, 3, 4));
		InvDatabase second = Add<InvDatabase>("Second");
		second.databaseID = 1;
		second.items.Add(Item(0, "Ring", InvBaseItem.Slot.Trinket));
		List<EquipItems> heroes = new List<EquipItems>();
		// Three hundred heroes all ask for ID 0 (database 0, id16 0, the Axe). That is enough for
		// all 12 qualities and both level ends, 3 and 4, to appear.
		for (int i = 0; i < 300; i++)
		{
			EquipItems hero = Add<EquipItems>("Hero " + i);
			hero.itemIDs = new[] { 0 };
			heroes.Add(hero);
		}
		Frames(1);

		HashSet<InvGameItem.Quality> qualities = new HashSet<InvGameItem.Quality>();
		HashSet<int> levels = new HashSet<int>();
		foreach (EquipItems hero in heroes)
		{
			InvGameItem item = hero.gameObject.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
			qualities.Add(item.quality);
			levels.Add(item.itemLevel);
		}
		Assert.Equal(12, qualities.Count);
		Assert.Equal(new HashSet<int> { 3, 4 }, levels);

		InvEquipment doll = Add<InvEquipment>("Doll");
		EquipRandomItem button = Add<EquipRandomItem>("Random");
		button.equipment = doll;
		// A button with no equipment is clicked too; the test later expects no exceptions.
		Click(Add<EquipRandomItem>("Unlinked"));
		// Sixty random picks fill weapon and body from the first database only; the Ring in the
		// second never appears.
		for (int i = 0; i < 60; i++)
			Click(button);
		Assert.Equal("Axe", doll.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
		Assert.InRange(doll.GetItem(InvBaseItem.Slot.Body).itemLevel, 3, 4);
		Assert.Null(doll.GetItem(InvBaseItem.Slot.Trinket));

		// Clicking with an empty first database must not throw.
		first.items.Clear();
		Click(button);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AttachmentPointKeepsTheSamePrefabsCopyReplacesForANewOneAndClearsForNone()
	{
		GameObject helmet = Prefab("Helmet");
		// The prefab's position and scale must not carry over: the copy sits at the point's origin
		// at unit scale.
		helmet.transform.position = new Vector3(5f, 0f, 0f);
		helmet.transform.localScale = new Vector3(2f, 2f, 2f);
		GameObject cap = Prefab("Cap");
		InvAttachmentPoint head = Add<InvAttachmentPoint>("Head");
		head.transform.position = new Vector3(1f, 2f, 3f);
		head.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

		GameObject worn = head.Attach(helmet);
		Assert.Same(head.transform, worn.transform.parent);
		Assert.Equal(Vector3.zero, worn.transform.localPosition);
		Assert.Equal(Vector3.one, worn.transform.localScale);
		Assert.True(Vector3.Distance(new Vector3(1f, 2f, 3f), worn.transform.position) < 1e-4f);
		// Attaching the same prefab again returns the copy already attached.
		Assert.Same(worn, head.Attach(helmet));
		// Unity's Destroy takes effect at the end of a frame, so each check on a removed copy
		// waits one frame and uses Unity's null comparison.
		Frames(1);
		Assert.True(worn != null);
		Assert.Equal(1, Children(head));

		GameObject replaced = head.Attach(cap);
		Frames(1);
		Assert.True(worn == null);
		Assert.Same(head.transform, replaced.transform.parent);
		Assert.Equal(1, Children(head));

		// Attaching null clears the point.
		head.Attach(null);
		Frames(1);
		Assert.True(replaced == null);
		Assert.Equal(0, Children(head));
	}

	[Fact]
	public void SlotsShowTheirPlacesItemSwapItWithTheHeldOneAndHandItBackWithoutAPlace()
	{
		InvBaseItem swordBase = Item(1, "Sword", InvBaseItem.Slot.Weapon);
		swordBase.attachment = Prefab("Sword");
		InvGameItem sword = new InvGameItem(1, swordBase);
		InvGameItem ring = new InvGameItem(2, Item(2, "Ring", InvBaseItem.Slot.Trinket));
		InvEquipment hero = Add<InvEquipment>("Hero");
		InvAttachmentPoint hand = Add<InvAttachmentPoint>("Hand", hero.transform);
		hand.slot = InvBaseItem.Slot.Weapon;
		// Equipping the sword also attaches its prefab under the hand point, which the later
		// pickup removes.
		hero.Equip(sword);
		UIItemStorage bag = Add<UIItemStorage>("Bag");
		bag.Replace(0, new InvGameItem(3, Item(3, "Boots", InvBaseItem.Slot.Boots)));
		bag.Replace(3, ring);

		UIEquipmentSlot weaponSlot = Add<UIEquipmentSlot>("Weapon slot");
		weaponSlot.equipment = hero;
		weaponSlot.slot = InvBaseItem.Slot.Weapon;
		UIStorageSlot bagSlot = Add<UIStorageSlot>("Bag slot 3");
		bagSlot.storage = bag;
		bagSlot.slot = 3;
		UIEquipmentSlot looseEquipment = Add<UIEquipmentSlot>("Loose equipment slot");
		looseEquipment.slot = InvBaseItem.Slot.Trinket;
		UIStorageSlot looseStorage = Add<UIStorageSlot>("Loose storage slot");
		// Every slot gets a child icon sprite. The two loose slots have no equipment or storage
		// and are expected to hide their icons.
		foreach (UIItemSlot slot in new UIItemSlot[] { weaponSlot, bagSlot, looseEquipment, looseStorage })
			slot.icon = Add<UISprite>("Icon", slot.transform);

		Frames(1);
		Assert.Equal("Sword icon", weaponSlot.icon.spriteName);
		Assert.Equal("Ring icon", bagSlot.icon.spriteName);
		Assert.False(looseEquipment.icon.enabled);
		Assert.False(looseStorage.icon.enabled);

		// Clicking with nothing held picks the sword up, unequips it and removes its attachment.
		Click(weaponSlot);
		Frames(1);
		Assert.Same(sword, UIItemSlot.heldItem);
		Assert.Null(hero.GetItem(InvBaseItem.Slot.Weapon));
		Assert.False(weaponSlot.icon.enabled);
		Assert.Equal(0, Children(hand));

		// Clicking the bag slot while holding the sword swaps it with the ring stored at index 3.
		Click(bagSlot);
		Frames(1);
		Assert.Same(ring, UIItemSlot.heldItem);
		Assert.Same(sword, bag.GetItem(3));
		Assert.Equal("Sword icon", bagSlot.icon.spriteName);

		// Slots without equipment or storage leave the held ring where it is.
		Click(looseEquipment);
		Click(looseStorage);
		Frames(1);
		Assert.Same(ring, UIItemSlot.heldItem);
		Assert.False(looseEquipment.icon.enabled);
		Assert.False(looseStorage.icon.enabled);
	}
}
