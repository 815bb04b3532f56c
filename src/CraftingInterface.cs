/*
 * Lists the recipes of the job held in parent.tempJob, lets the player pick one and hands the pick
 * back to the GuiJobs page. LoadRecepies fills a pooled list of GUIRecepie rows, and those rows
 * report clicks through SetItemToCreate and hovers through SetRecipeTooltip. A pick is then
 * confirmed in one of two ways: a GuiQuestion popup whose answer comes back through PopupFeedback,
 * or a direct Accept when Book.state is not none. Accept passes the recipe to parent.SetRecepie
 * and closes the page. activeRecepie is the selection these methods share; Accept and Deny reset
 * it to null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraftingInterface : Page {

	/// <summary>
	/// The GuiJobs page that opened this list; its tempJob supplies the job name, level and tooltip
	/// text, and SetRecepie and UpdateData are called on it.
	/// </summary>
	public GuiJobs parent;
	public UIGrid grid;
	public GuiRecipeTooltipp tooltip;
	public UIButton craftButton;
	/// <summary>
	/// The row picked last, or null when nothing is picked; set in SetItemToCreate, cleared in
	/// Accept and Deny.
	/// </summary>
	private GUIRecepie activeRecepie;
	/// <summary>
	/// Pool of rows that only grows; rows beyond the current recipe count are hidden rather than
	/// destroyed.
	/// </summary>
	private List<GUIRecepie> labels = new List<GUIRecepie>();

	/// <summary>
	/// Subscribing here and unsubscribing in OnDestroy ties the handler to this object's lifetime.
	/// </summary>
	void Start ()
	{
		JoystickManager.controllerMode += SwitchControl; 
	}
	
	void OnDestroy()
	{
		JoystickManager.controllerMode -= SwitchControl; 
	}

	void SwitchControl()
	{
		// Centering on a child is only wanted when a controller drives the list and the mouse is
		// not active; LoadRecepies applies the same rule when the list opens.
		if(GetComponentInChildren<UICenterOnChild>() != null)
			GetComponentInChildren<UICenterOnChild>().enabled = JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive;
	}

	public void LoadRecepies(List<Recepie> recepies)
	{
		gameObject.SetActive(true);

		if(craftButton != null)
			craftButton.isEnabled = false;

        GetComponentInParent<SelektierungsBereich>().UpdateChildNavigation();
		JoystickManager.Instance.disableBackButton = true;

		// Example: with 3 pooled rows and 5 recipes, j starts at 3, so two rows are created and
		// only indices 3 and 4 get their anchors set.
		if(labels.Count < recepies.Count)
		{
			GameObject prefabSlot = (GameObject)Resources.Load("Recepie");

			int j = labels.Count;
			while(labels.Count < recepies.Count)
			{
				labels.Add(NGUITools.AddChild(grid.gameObject, prefabSlot).GetComponent<GUIRecepie>());
				// Both horizontal anchors target the grid so each new row stretches to the grid's
				// width.
				labels[j].GetComponent<UIWidget>().leftAnchor.target = grid.transform;
				labels[j++].GetComponent<UIWidget>().rightAnchor.target = grid.transform;
			}
		}
		
		for(int k = 0; k < recepies.Count; ++k){
			labels[k].SetRecepie(recepies[k], this);
			labels[k].gameObject.SetActive(true);
		}
		
		// Example: 5 pooled rows and 2 recipes hide rows 2, 3 and 4.
		if(labels.Count > recepies.Count)
		{
			for(int c = recepies.Count; c < labels.Count; c++)
			{
				labels[c].gameObject.SetActive(false);
			}
		}
		
		grid.Reposition();
		// While the list is open only the Deny button is offered.
		SetButtons(new PageButtons(BookStates.Jobs, new SD_ButtonState[]{SD_ButtonState.Deny}, true));
		// Until a row is hovered, the tooltip shows the job itself, using its ident as the
		// localization key for the name and the ident plus "_desc" for the text.
		tooltip.SetToolTip(Localization.Get(parent.tempJob.info.ident.ToString()), parent.tempJob.info.lvl.ToString(), Localization.Get(parent.tempJob.info.ident.ToString()+"_desc"));

		GetComponentInChildren<UIScrollView>().MoveAbsolute(new Vector3(0,-200f,0));
		GetComponentInChildren<UIScrollView>().ResetPosition();

		// With a controller, the first row gets hover so navigation has a starting point.
		if(labels.Count > 0 && grid.GetChild(0) != null && JoystickManager.IsControllerUsed())
			UICamera.hoveredObject = grid.GetChild(0).gameObject;

		if(GetComponentInChildren<UICenterOnChild>() != null)
			GetComponentInChildren<UICenterOnChild>().enabled = JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive;

		if (PlatformSimulator.Instance.SimulateAndroid()) {
			GetComponentInChildren<UIScrollView> ().verticalScrollBar.gameObject.SetActive (false);
		}
	}

	public override void UpdateData ()
    {
	}

	/// <summary>
	/// On simulated Android, a second tap on the row that is already active starts crafting, while
	/// a first tap only selects it; on other platforms the pick is confirmed at once, through a
	/// popup or directly.
	/// </summary>
	public void SetItemToCreate(GUIRecepie recepie)
	{
		if (PlatformSimulator.Instance.SimulateAndroid() && recepie == activeRecepie) {
			StartCrafting();
			return;
		}

		if(activeRecepie != null)
			activeRecepie.Highlight(false);

		SetButtons(new PageButtons(BookStates.Jobs, true));
		activeRecepie = recepie;
		if(activeRecepie != null)
			activeRecepie.Highlight(true);

		// The craft button is enabled only for a real row whose IsPossible is true.
		if(craftButton != null)
			craftButton.isEnabled = recepie != null && recepie.IsPossible;
		
		//Mobile Systems will get the button function def. to "StartCrafting()
		if (PlatformSimulator.Instance.SimulateAndroid()) { return; }


		// The popup is shown only when Book.state is none; in any other state the recipe is
		// accepted without asking.
		if(Book.state == Book.State.none)
		{
			JoystickManager.Instance.EnterLastBereich = true;
			GuiQuestion.Instance.SetQuestion("CraftingQuestion","WantToCraft","Yes", "GUI_Back", PopupFeedback);
		}
		else
		{
			Accept();
		}
	}

	/// <summary>
	/// The argument is true for the first ("Yes") popup button, which accepts, and false for the
	/// second, which only drops the selection.
	/// </summary>
	public void PopupFeedback(bool back)
	{
		if(back)
		{
			Accept();
		}
		else
		{
			Deny();
		}
	}

	/// <summary>
	/// When Book.state is none, the popup appears only if the party can afford the recipe,
	/// otherwise a notification is shown; in any other state Accept runs without that check.
	/// </summary>
	public void StartCrafting()
	{
		if(Book.state == Book.State.none)
		{
			if(activeRecepie.IsPossible)
			{
				GuiQuestion.Instance.SetQuestion("CraftingQuestion","WantToCraft","Yes", "GUI_Back", PopupFeedback);
			}
			else
			{
				NotificationManager.DisplayNotification("CraftingProblem","CraftingProblem_Text", 2);
			}
		}
		else
		{
			Accept();
		}
	}

	public void Accept()
	{
		// The recipe is handed over before activeRecepie is cleared, since the later steps null
		// it.
		parent.SetRecepie(activeRecepie.GetRecepie());
		activeRecepie.Highlight(false);
		activeRecepie = null;
		Close();
	}

	public void Deny()
	{
		// The page stays open after a refusal, so the player can pick another row.
		activeRecepie.Highlight(false);
		activeRecepie = null;

		if(labels.Count > 0 && grid.GetChild(0) != null && JoystickManager.IsControllerUsed())
			UICamera.hoveredObject = grid.GetChild(0).gameObject;
	}

	public void Close()
	{
		// parent.UpdateData rebuilds the job selection, and the back button disabled in
		// LoadRecepies is enabled again.
		gameObject.SetActive(false);
		parent.UpdateData();
		JoystickManager.Instance.disableBackButton = false;
	}

	public void SetRecipeTooltip(Recepie rec)
	{
		if(rec == null)
			return;

		// Gear level range follows the job level: 2 gives 3-5, 3 gives 5-7, and any other level
		// keeps 1-3; a level-2 job crafting gear shows "3-5".
		int minLvl = 1;
		int maxLvl = 3;
		
		if(parent.tempJob.info.lvl == 2){
			minLvl = 3;
			maxLvl = 5;
		}else if(parent.tempJob.info.lvl == 3){
			minLvl = 5;
			maxLvl = 7;
		}
		
		
		string desc = string.Empty;
		
		// One line per resource cost and then one per ingredient, each as "-name: amount".
		for(int i = 0 ; i < rec.costs.Count ; i++){
			desc += ("-" + Localization.Get(rec.costs[i].ress.ToString()) + ": " + rec.costs[i].value + "\n");
		}
		for(int i = 0 ; i < rec.Ingrediens.Count ; i++){
			desc += ("-" + rec.Ingrediens[i].piece.GetName() + ": " + rec.Ingrediens[i].amount + "\n");
		}
		
		string level = string.Empty;
		if(rec.result.IsGear())
			level = Localization.Get("Label_lvl") + ": " + minLvl + "-" + maxLvl;
		
		//result:
		desc += "\n";
		
		if(rec.result.IsClothing() || rec.result.IsWeapon())
			desc += (Localization.Get("Quality") + ": " + rec.result.quality.ToString() + "\n");
		
		// Clothing and weapons use three texts by quality: quality 1 or less uses _0, quality 2
		// uses _1, and higher uses _2 with quality minus one filled in, so quality 4 shows 3.
		if(rec.result.IsClothing()){ 
			if(rec.result.quality <= 1){
				desc += string.Format(Localization.Get("CraftClothingResult_0"));
			}else if(rec.result.quality == 2){
				desc += string.Format(Localization.Get("CraftClothingResult_1"));
			}else{
				desc += string.Format(Localization.Get("CraftClothingResult_2"), rec.result.quality - 1); }
		}else if(rec.result.IsWeapon()){
			if(rec.result.quality <= 1){
				desc += string.Format(Localization.Get("CraftWeaponResult_0"));
			}else if(rec.result.quality == 2){
				desc += string.Format(Localization.Get("CraftWeaponResult_1"));
			}else{
				desc += string.Format(Localization.Get("CraftWeaponResult_2"), rec.result.quality - 1); }
		}else if(rec.result.IsConsumable() && rec.result.contype == Consumable.ConsumableType.HP){
			desc += string.Format(Localization.Get("CraftMedikitResult"), Consumable.GetPercent(rec.result.quality));
		}else if(rec.result.IsSyringe()){
			// Syringe quality 1 picks the health texts and any other quality picks the stat texts;
			// the syringe level selects the description key.
			if(rec.result.quality == 1){
				desc += Localization.Get("Syringe_Health_" + rec.result.level + "_desc");
				desc += string.Format(Localization.Get("CraftMedikitResult"), rec.result.level);
			}else{
				desc += Localization.Get("Syringe_Stat_" + rec.result.level + "_desc");
				desc += string.Format(Localization.Get("CraftStatSyringeResult"), Syringe.GetBuffRate(rec.result.level));
			}
		}else if(rec.result.IsAmmo()){
			int ammoAm = 0;
			int dmg = 0;
			bool burn = false;
			
			// Rounds follow the weapon type and damage the ammo type, matching the counts
			// GUIRecepie shows; an unlisted type leaves 0, and fire ammo adds a burn line.
			if(rec.result.wtype == GuiList.WeaponType.machinegun)
				ammoAm = 30;
			else if(rec.result.wtype == GuiList.WeaponType.pistol)
				ammoAm = 14;
			else if(rec.result.wtype == GuiList.WeaponType.shotgun)
				ammoAm = 10;
			
			if(rec.result.ammoType == GuiList.AmmunitionType.messing)
				dmg = 15;
			else if(rec.result.ammoType == GuiList.AmmunitionType.stahl)
				dmg = 25;
			else if(rec.result.ammoType == GuiList.AmmunitionType.gold)
				dmg = 35;
			else if(rec.result.ammoType == GuiList.AmmunitionType.feuer){
				dmg = 25;
				burn = true;
			}
			
			desc += string.Format(Localization.Get("CraftAmmoResult"), ammoAm, dmg);
			if(burn)
				desc += ("\n" + Localization.Get("CraftAmmoFire"));
		}else if(rec.result.IsMedicalAmmo() || rec.result.IsTrapAmmo()){
			// Medical and trap ammo always show the fixed value 10.
			desc += string.Format(Localization.Get("CraftSpecAmmoResult"), 10);
		}else if(rec.result.type == GuiList.ItemType.upgradekit){
			if(rec.result.quality == 0)
				desc += Localization.Get("CraftUpgradeKitResult_0");
			else
				desc += Localization.Get("CraftUpgradeKitResult_1");
		}
		
		tooltip.SetToolTip(rec.result.GetItemName(), level, desc);	
	}
}
