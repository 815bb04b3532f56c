/*
 * Shows the party's shop stock as a two-column grid of ItemShowcase widgets inside a scroll view,
 * and handles buying from it. UpdateInventory rebuilds the grid against the shared shop list and
 * hides entries that do not match the static type filter. UseItem charges three times an item's
 * listed cost and moves the item into the party. A failed purchase records its reason in state,
 * and Question reports it; a yes/no dialog answers back through Feedback. With a controller and no
 * mouse, nextIndex remembers which grid child to hover once the grid is rebuilt.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GuiShop : Page, ISetItem {

	/// <summary>
	/// Reason for the last failed purchase, read by Question and Feedback; a successful purchase
	/// leaves it unchanged.
	/// </summary>
	private FailState state;
	/// <summary>
	/// Set in Awake so the static SetFilter can refresh the live page; while it is null, a filter
	/// change is only stored.
	/// </summary>
	private static GuiShop instance;
	private UIScrollView scrollview;
	private Item activeItem;
	/// <summary>
	/// Index into the grid's child list that SelectNextShowcase hovers; GetNextShowcaseIndex sets
	/// it after a purchase or a dialog answer.
	/// </summary>
	private int nextIndex;

	//used for selection on enter
	public UILabel filterlabel;
	public SelektierungsBereich bereich;

	private List<Item> items = new List<Item>();
	/// <summary>
	/// Parallel to items: isc[i] shows items[i], and UpdateInventory destroys any surplus so both
	/// lists keep the same count.
	/// </summary>
	private List<ItemShowcase> isc = new List<ItemShowcase>();
	/// <summary>
	/// Static, so the filter is shared by every shop page and outlives a disabled page until
	/// OnEnable resets it.
	/// </summary>
	private static GuiList.ItemType filter = GuiList.ItemType.none;
	public static GuiList.ItemType SetFilter {
		get {
			return filter;
		}
		set {
			// Choosing the active filter again clears it: with filter X, setting X gives none,
			// while setting Y gives Y.
			if (filter == value)
				filter = GuiList.ItemType.none;
			else
				filter = value;

			if (instance != null)
				instance.UpdateInventory ();
		}
	}

	private enum FailState
	{
		NoRoom,
		NoCurency
	}

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		// Resets the filter each time the page is shown; none stays none, and the setter refreshes
		// the grid if instance is set.
		SetFilter = GuiList.ItemType.none;
	}

	void OnDisable()
	{
	}

	void Start()
	{
		// Unsubscribed in OnDestroy so the static event stops calling into a destroyed page.
		JoystickManager.controllerMode += SwitchControl;
	}

	void OnDestroy()
	{
		JoystickManager.controllerMode -= SwitchControl;
	}

	void SwitchControl()
	{
		if (GetComponentInChildren<UICenterOnChild> () != null)
			GetComponentInChildren<UICenterOnChild> ().enabled = JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive;
	}

	void Update()
	{
		var g = GetComponentInChildren<UIScrollView> ().gameObject;
		// Two columns share the panel width less 20 pixels, recomputed every frame; a 500-wide
		// panel gives cells of 240.
		g.GetComponent<UIGrid> ().cellWidth = (g.GetComponent<UIPanel> ().width - 20) / 2;
	}

	public override void UpdateData()
	{
		UpdateInventory ();
		if (activeItem != null) {
		}
		SetActiveItem (activeItem);
		if (scrollview.GetComponent<UICenterOnChild> () != null) {
			GetComponentInChildren<UICenterOnChild> ().enabled = JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive;
		}
	}

	private void UpdateInventory()
	{
		if (filter != GuiList.ItemType.none) {
			filterlabel.enabled = true;
			filterlabel.text = Localization.Get (filter.ToString ());
		} else {
			filterlabel.enabled = false;
		}

		if (scrollview == null)
			scrollview = GetComponentInChildren<UIScrollView>();

		if (scrollview != null) 
		{
			// Takes the party manager's own list, not a copy, so the removal in UseItem shows up
			// on the next rebuild.
			this.items = ZombieManager.GetInstance ().partyManager.shopItems;
			GameObject itemShow = (GameObject)Resources.Load ("ItemShowcase");

			for (int i = 0; i < items.Count; i++) {
				// Existing showcases are reused and only rebound when their item changed, so
				// unchanged slots are not rebuilt.
				if (this.isc.Count > i) {
					if (this.isc [i].Item != items [i])
						this.isc [i].SetItem (items [i], this, true, false);
				} else {
					GameObject page = NGUITools.AddChild (scrollview.gameObject, itemShow);
					Destroy (page.GetComponent<UIDragDropItem> ());
					ItemShowcase shows = page.GetComponent<ItemShowcase> ();
					shows.SetShopProperty (true);
					shows.SetItem (items [i], this, true, false);
					this.isc.Add (shows);
				}
				// Destroy only takes effect at the end of the frame, so a showcase made in this
				// pass still has its drag component; disabling it covers that gap.
				if ((bool)isc[i].GetComponent<UIDragDropItem>())
					isc[i].GetComponent<UIDragDropItem>().enabled = false;
				if (filter != GuiList.ItemType.none && items [i].getItemType () != filter) {
					isc [i].gameObject.SetActive (false);
				} else {
					isc [i].gameObject.SetActive (true);
				}	
			}
			// removing overshooting items
			if (isc.Count > items.Count) {
				// Surplus showcases are destroyed before RemoveRange trims the list: with 5
				// showcases and 3 items, indexes 3 and 4 go and RemoveRange(3, 2) runs.
				for (int i = items.Count; i < isc.Count; i++) {
					isc [i].gameObject.SetActive (false);
					GameObject.Destroy (isc [i].gameObject);
				}
				this.isc.RemoveRange (items.Count, isc.Count - items.Count);
			}
			scrollview.GetComponent<UIGrid> ().Reposition ();
			scrollview.ResetPosition ();

			//NGUI Probleme:
			foreach (SelektierungsBereich bereich in FindObjectsOfType<SelektierungsBereich>()) {
				// Refreshes navigation in every SelektierungsBereich in the scene, not only the
				// one held in the bereich field.
				bereich.UpdateChildNavigation();
			}
			// mussman explizit angeben welches Element erst selektiert werden soll, ansonsten benutz NGUI den letzt verfügbaren Button
			if (bereich != null && isc != null && scrollview.GetComponent<UIGrid> () != null && isc.Count > 0 
					&& scrollview.GetComponent<UIGrid> ().GetChild (0) != null)
				bereich.SelectedOnClick = scrollview.GetComponent<UIGrid> ().GetChild (0).gameObject;

			// In controller mode the remembered child is hovered; otherwise the view is moved and
			// then snapped back to its start.
			if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive && bereich != null && bereich.AreaActive) {
				SelectNextShowcase ();
				if (isc.Count == 0)
					scrollview.ResetPosition ();
			} else {
				scrollview.MoveAbsolute (new Vector3 (0, -200, 0));
				scrollview.ResetPosition ();
			}
			if(PlatformSimulator.Instance.SimulateAndroid()){
				scrollview.verticalScrollBar.gameObject.SetActive(false);
			}
		}

	}

	public void OrderNewTrades()
	{
		// Stock regenerates once Day reaches shopUpdate, and the next regeneration is allowed
		// three days later. Otherwise the days left go to the notification: with Day 5 and
		// shopUpdate 7, Numbers is {2}.
		if(ZombieManager.GetInstance().Day >= ZombieManager.GetInstance().shopUpdate){
			ZombieManager.GetInstance ().partyManager.GenerateShopIventory ();
			UpdateData ();
			ZombieManager.GetInstance ().shopUpdate = ZombieManager.GetInstance().Day + 3;
		}else
		{
			DialogueQueue.GetInstance().Numbers = new int[]{ZombieManager.GetInstance().shopUpdate-ZombieManager.GetInstance().Day};
			NotificationManager.DisplayNotification("Merchant", "WaitForTrades",8f);
		}
	}

	/// <summary>
	/// Always returns true; a null item gives the shop buttons with no active state.
	/// </summary>
	public bool SetActiveItem (Item item)
	{
		activeItem = item;
		if (item != null) {
			SetButtons (new PageButtons (BookStates.Shop, true));
		} else {
			SetButtons (new PageButtons (BookStates.Shop, new[]{ SD_ButtonState.None }, false));
		}
		return true;
	}

	public void EquipItem()
	{
		UseItem (activeItem);
	}

	public void UseItem(Item item)
	{
		// The price is tripled both in the check and in the charge: a cost of 10 needs and takes
		// 30. The resource is only charged after AddItem succeeds.
		if (ZombieManager.GetInstance().partyManager.GetRessource(item.GetCost().ress) >= item.GetCost().value*3) {
			if (ZombieManager.GetInstance ().partyManager.AddItem (item, false, false)) {
				AudioSystem.Instance.StartCoroutine (AudioSystem.Instance.PlayEffect (AudioSystem.SoundFX.guiGold));
				ZombieManager.GetInstance ().partyManager.shopItems.Remove (item);
				ZombieManager.GetInstance().partyManager.UpdateRessource(item.GetCost().ress, -item.GetCost().value*3, false);	
				scrollview.GetComponent<UIGrid> ().Reposition ();
				if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) {
					// Must run before SetActiveItem(null), because GetNextShowcaseIndex searches
					// for activeItem.
					nextIndex = GetNextShowcaseIndex (true);
				}
				SetActiveItem (null);
				Stats.IncreaseStat (new Statistic (Parameter.PurchasedItems, 1, false), true);
				Book.UpdateData ();
			} else {
				state = FailState.NoRoom;
				Question ();
			}
		} else
		{
			state = FailState.NoCurency;
			Question();
		}
	}

	public void SellItem(Item item)
	{
	}

	/// <summary>
	/// Finds the grid child that shows activeItem, or 0 if none does. When nextItem is true and
	/// that child is last among several, it steps back one: with 4 children and the item at index
	/// 3, the result is 2.
	/// </summary>
	private int GetNextShowcaseIndex(bool nextItem = true)
	{
		//finde Index vom aktuellen Item in der UIGrid
		List<Transform> childs = scrollview.GetComponent<UIGrid> ().GetChildList ();
		int IndexofActiveItem = 0;
		for (int i = 0; i < childs.Count; i++) {
			if (childs [i].GetComponent<ItemShowcase> ().Item == activeItem) {
				IndexofActiveItem = i;
				break;
			}
		}
		if (nextItem) {
			if (IndexofActiveItem == childs.Count - 1 && childs.Count > 1) {
				IndexofActiveItem = childs.Count - 2;
			}
		} else {
		}
		return IndexofActiveItem;
	}

	private void SelectNextShowcase()
	{
		//holle ItemShowcase vom GuiInventory(ScrollView) - wenn eins appahr ist
		List<Transform> childs = scrollview.GetComponent<UIGrid> ().GetChildList ();
		// Hovers the child at nextIndex through its OnHover, the same path as a pointer hover.
		if (childs.Count > 0)
			childs [nextIndex].GetComponent<ItemShowcase> ().OnHover (true);
	}

	// call when use something which gives a feedback AND you don't know if you can do it yet
	public override void Question()
	{
		// NoRoom asks a yes/no question whose answer arrives in Feedback; NoCurency only shows a
		// notification and never reaches Feedback.
		switch(state)
		{
		case FailState.NoRoom:
			GuiQuestion.Instance.SetQuestion("Inventory_full", "Inventory_full_question", "Yes", "No", Feedback, -1);
			break;
		case FailState.NoCurency:
			NotificationManager.DisplayNotification("InsuficentFunds","InsuficentFunds_Text", 1f);
			break;
		}
	}

	public override void Feedback(bool value)
	{
		AudioSystem.Instance.StartCoroutine (AudioSystem.Instance.PlayEffect (AudioSystem.SoundFX.guiClick));
		// Answering yes to a full inventory opens the MedInventory book page.
		if (value && state == FailState.NoRoom) {
			//open the merchantInventory
			Book.OpenBook(BookStates.None,BookStates.MedInventory, null, null);
		}
		// Index is taken before activeItem is cleared, then the page is rebuilt and, in controller
		// mode, its selection area is entered again.
		if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) {
			nextIndex = GetNextShowcaseIndex (true);
		}
		SetActiveItem (null);
		UpdateData ();
		if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) {
			bereich.EnterSelectionMode ();
		}
	}
}
