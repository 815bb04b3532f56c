using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BookTests
{
	static T MakePage<T>(Transform side, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = side;
		return go.AddComponent<T>();
	}

	static UIButton MakeButton(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<BoxCollider>();
		return go.AddComponent<UIButton>();
	}

	[Fact]
	public void SideMovesBetweenPagesAndLeavesOnClose()
	{
		RightSide right = new GameObject("Right").AddComponent<RightSide>();
		Page jobs = MakePage<Page>(right.transform, "Jobs");
		Page quests = MakePage<Page>(right.transform, "Quests");
		right.states = new[] { new BookState { State = BookStates.Jobs, Object = jobs }, new BookState { State = BookStates.Quests, Object = quests } };

		Assert.True(right.ChangeState(BookStates.Jobs));
		Assert.True(jobs.gameObject.activeSelf);
		Assert.True(right.ChangeState(BookStates.Quests, true));
		Assert.False(jobs.gameObject.activeSelf);
		Assert.True(quests.gameObject.activeSelf);
		Assert.Equal(BookStates.Quests, right.ActiveState.State);

		// None keeps the page (OpenBook(None, ...)); a state without a page changes nothing
		Assert.False(right.ChangeState(BookStates.None));
		Assert.False(right.ChangeState(BookStates.Shop));
		Assert.True(quests.gameObject.activeSelf);

		// as Book.OpenMainMenu leaves the right side
		Assert.True(right.TryLeave(right.ChangeState, BookStates.CloseBook));
		Assert.False(quests.gameObject.activeSelf);
		Assert.Null(right.ActiveState);
	}

	[Fact]
	public void ShopButtonsFollowTheChosenItemAndBlocks()
	{
		LeftSide left = new GameObject("Left").AddComponent<LeftSide>();
		GameObject shopObject = new GameObject("Shop");
		shopObject.SetActive(false); // keeps the shop's own Awake/OnEnable out of the test
		shopObject.transform.parent = left.transform;
		GuiShop shop = shopObject.AddComponent<GuiShop>();
		UIButton buy = MakeButton(shopObject.transform, "Buy");
		UIButton filter = MakeButton(shopObject.transform, "Filter");
		shop.buttons = new[] { new PageState { State = SD_ButtonState.Accept, Button = buy }, new PageState { State = SD_ButtonState.Head, Button = filter } };
		left.states = new[] { new BookState { State = BookStates.Shop, Object = shop } };

		shop.SetActiveItem(null);
		Assert.False(buy.isEnabled);
		Assert.False(filter.isEnabled);

		shop.SetActiveItem(new Item(GuiList.ItemType.snack, 1));
		Assert.True(buy.isEnabled);
		Assert.True(filter.isEnabled);
		Assert.True(shop.IsButtonUsable(new PageButtons(BookStates.Shop, new[] { SD_ButtonState.Accept })));

		// Book.OpenBook's block list keeps a button off until a reset frees it
		left.BlockButtons(new List<PageButtons> { new PageButtons(BookStates.Shop, new[] { SD_ButtonState.Head }) });
		left.SetButtons(new List<PageButtons> { new PageButtons(BookStates.Shop) });
		Assert.True(buy.isEnabled);
		Assert.False(filter.isEnabled);
		Assert.Same(filter, shop.GetButton(SD_ButtonState.Head));

		shop.SetActiveItem(new Item(GuiList.ItemType.snack, 1));
		Assert.True(filter.isEnabled);
	}

	[Fact]
	public void PadEntersAndLeavesASelectionArea()
	{
		new GameObject("Platform").AddComponent<PlatformSimulator>();
		JoystickManager pad = new GameObject("Joystick").AddComponent<JoystickManager>();
		pad.controller = true;
		pad.mouseActive = false;

		GameObject area = new GameObject("Area");
		area.AddComponent<BoxCollider>();
		UIKeyNavigation areaNav = area.AddComponent<UIKeyNavigation>();
		SelektierungsBereich bereich = area.AddComponent<SelektierungsBereich>();
		GameObject item = new GameObject("Item");
		item.transform.parent = area.transform;
		item.AddComponent<BoxCollider>();
		UIKeyNavigation itemNav = item.AddComponent<UIKeyNavigation>();

		bereich.SendMessage("OnClick");
		Assert.True(bereich.AreaActive);
		Assert.True(JoystickManager.bereichAktiv);
		Assert.Same(bereich, SelektierungsBereich.letzerBereich);
		Assert.False(areaNav.enabled);
		Assert.True(itemNav.enabled);
		Assert.Same(item, UICamera.hoveredObject);

		// the pad's back button without a tagged back button
		SelektierungsBereich.ResetSelection(true, true);
		Assert.False(bereich.AreaActive);
		Assert.False(JoystickManager.bereichAktiv);
		Assert.True(areaNav.enabled);
		Assert.False(itemNav.enabled);
		Assert.Same(area, UICamera.hoveredObject);
	}
}
