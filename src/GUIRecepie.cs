/*
 * One row in the crafting list: it shows a recipe's result, checks whether the party holds enough
 * resources and ingredients, and forwards clicks and hovers to its CraftingInterface. SetRecepie
 * must run before Refresh, OnClick or OnHover, because it sets the recipe and the parent they
 * read.
 */
using UnityEngine;

public class GUIRecepie : MonoBehaviour {

	public UILabel headline;
	public UILabel amount;
	public UISprite sprite;
	public GameObject hlight;
	public EffectShowcase[] effects;
	public GameObject hlightMouseOver;
	private CraftingInterface parent;
	private Recepie rec;
	/// <summary>
	/// Holds the outcome of the last Refresh, which SetRecepie calls.
	/// </summary>
	private bool possible;
	
	public bool IsPossible{
		get{return possible;}
	}
	
	public void SetRecepie(Recepie info, CraftingInterface callback){
		possible = true;
		parent = callback;
		rec = info;
		headline.text = rec.result.GetItemName();
		sprite.spriteName = rec.result.GetSpriteName();
		amount.text = string.Empty;
		// Trap and medical ammo show their quality, regular ammo shows rounds per weapon type, and
		// anything else stays blank.
		if(info.result.IsTrapAmmo() || info.result.IsMedicalAmmo()){
			amount.text = info.result.quality.ToString();
		}
		if(info.result.IsAmmo()){
			switch(info.result.wtype){
				case GuiList.WeaponType.machinegun:
					amount.text = "30";
					break;
				case GuiList.WeaponType.pistol:
					amount.text = "14";
					break;
				case GuiList.WeaponType.shotgun:
					amount.text = "10";
					break;
				default:
					break;
			}
		}
		Refresh();
	}
	
	/// <summary>
	/// Costs and then ingredients fill the effect slots in order through the shared counter j.
	/// Requirements past effects.Length still count toward possible but are not displayed, and
	/// unused slots are hidden; with 4 slots, 1 cost and 2 ingredients, slot 3 is hidden.
	/// </summary>
	public void Refresh(){
		ZombieCamp cp = ZombieManager.GetInstance().partyManager;
		int have = 0;
		int j = 0;
		possible = true;
		hlightMouseOver.SetActive(false);
		for(int i = 0; i < rec.costs.Count; i++){
			have = cp.GetRessource(rec.costs[i].ress);
			if(have < rec.costs[i].value)
				possible = false;
			if(j < effects.Length)
				effects[j].SetEffect(rec.costs[i].ress.ToString(), rec.costs[i].value, have);
			j++;
		}
		for(int i = 0; i < rec.Ingrediens.Count; i++)
		{
			System.Collections.Generic.List<Item> items = cp.GetCraftingItems(rec.Ingrediens[i].piece.getItemType(), rec.Ingrediens[i].piece.GetQuality());

			int ingrAm = 0; 
			for(int k = 0 ; k < items.Count ; k++){

				// Stacks count by currentAmount and single items count one each, so a stack of 3
				// plus two loose items gives 5.
				if(items[k] is ItemStack)
					ingrAm += (items[k] as ItemStack).currentAmount;
				else // simple Item
					ingrAm++;
			}
			if(ingrAm < rec.Ingrediens[i].amount)
				possible = false;
			if(j < effects.Length)
				effects[j].SetEffect(rec.Ingrediens[i].piece.GetSpriteName(),rec.Ingrediens[i].amount, ingrAm);
			j++;
		}
		if(j < effects.Length){
			for(int k = j; k < effects.Length; k++){
				effects[k].gameObject.SetActive(false);
			}
		}
	}
	
	public Recepie GetRecepie(){
		return rec;
	}
	
	public void OnClick(){
		// On simulated Android, a tap updates the tooltip and selects the row even when the party
		// cannot afford it; the check happens later in StartCrafting.
		if (PlatformSimulator.Instance.SimulateAndroid()) {
			parent.SetRecipeTooltip(rec);
			parent.SetItemToCreate(this);
		} else {
			if(possible){
				parent.SetItemToCreate(this);
			}else{
				NotificationManager.DisplayNotification("CraftingProblem","CraftingProblem_Text", 2);
			}
		}
	}
	
	void OnHover(bool hover){
		if (PlatformSimulator.Instance.SimulateAndroid()) { return; }

		parent.SetRecipeTooltip(rec);
		hlightMouseOver.SetActive(hover);
		if(JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
		{
			// UIAlignChild is preferred over UICenterOnChild when both exist and are enabled.
			if(parent.GetComponentInChildren<UIAlignChild>() != null && parent.GetComponentInChildren<UIAlignChild>().enabled)
				parent.GetComponentInChildren<UIAlignChild>().CenterOn(this.transform);
			else if(parent.GetComponentInChildren<UICenterOnChild>() != null && parent.GetComponentInChildren<UICenterOnChild>().enabled)
				parent.GetComponentInChildren<UICenterOnChild>().CenterOn(this.transform);
		}
	}
	
	public void Highlight(bool on){
		hlight.SetActive(on);
	}
}
