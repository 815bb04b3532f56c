/*
 * Job selection page for the combatant currently shown on LeftSide. It builds one JobShowcase per
 * job, and ChooseJob either opens the CraftingInterface for jobs with recipes or assigns the job
 * directly, possibly after a party question. tempJob and tempRec hold the pending choice between
 * ChooseJob or SetRecepie and the later Feedback or AssignJob; both are reset to null once the
 * choice is resolved. AssignJob gives the job info to the combatant and, if a recipe is pending,
 * AssignCrafting spends its costs and ingredients.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuiJobs : Page {

	/// <summary>
	/// Read from Job.Instance on the first build and reused afterwards.
	/// </summary>
	private Jobs[] jobs;
	public GameObject selection;
	public CraftingInterface crafting;
	public Jobs tempJob;
	private Recepie tempRec;
	public GuiJobTooltipp tooltip;
	public SelektierungsBereich bereich;
	private JobShowcase selectedJob;
	private List<JobShowcase> showcases = new List<JobShowcase>();

	public JobShowcase SelectedJob{
		get{ return selectedJob; } 
	}

	public override void UpdateData()
	{
		CreateInterface();
		ShowDefaultTooltip();
	}
	
	private void CreateInterface()
	{
		if(jobs == null){
			jobs = Job.Instance.jobs;
		}
		
		UIGrid grid = GetComponentInChildren<UIGrid>();
		
		// Rows come from the "Job" prefab only when the showcase count differs from the job count;
		// each row is 5 units shorter than the grid cell.
		if(jobs.Length != showcases.Count)
		{
			GameObject prefabJob = (GameObject)Resources.Load("Job");

			foreach(Jobs i in jobs)
			{
				JobShowcase j = NGUITools.AddChild(grid.gameObject, prefabJob).GetComponent<JobShowcase>();
				j.InitShowcase();
				j.SetInfo(i,this);
				showcases.Add(j);
				j.GetComponent<UIWidget>().height = (int)grid.cellHeight - 5;
			}
			grid.repositionNow = true;
		}
				
		Refresh();
		selection.SetActive(true);
		crafting.gameObject.SetActive(false);
		ShowDefaultTooltip();
		if(bereich != null && showcases != null && grid != null && showcases.Count > 0 && grid.GetChild(0) != null)
			bereich.SelectedOnClick = grid.GetChild(0).gameObject;
	}
	
	void OnEnable()
	{
		// Rebuilds the page on each enable and follows controller mode changes until disabled.
		UpdateData();
		Refresh();
		JoystickManager.controllerMode += Refresh; 
	}
	
	void OnDisable()
	{
		JoystickManager.controllerMode -= Refresh; 
	}

	public void Refresh()
	{
		// Clears the selection and updates every showcase against the combatant's current job. On
		// Android, Deny is enabled only when the combatant has a job, and Accept stays off until
		// SelectJob.
		selectedJob = null;
		for(int i = 0; i < showcases.Count; i++)
			showcases[i].Refresh(LeftSide.GetActiveCombatant.job);

		if (PlatformSimulator.Instance.SimulateAndroid()) {
			GetButton(SD_ButtonState.Deny).isEnabled = (LeftSide.GetActiveCombatant.job == null) ? false : true;
			GetButton(SD_ButtonState.Accept).isEnabled = false;
		}
	}

	/// <summary>
	/// Returns null when no showcase has the given job.
	/// </summary>
	private JobShowcase GetShowcaseForJob(Combatant.Job ident)
	{
		foreach(JobShowcase j in showcases){
			if(j.GetJob.info.ident == ident){
				return j;
			}
		}
		return null;
	}

	public void SelectJob(JobShowcase sel)
	{
		if(selectedJob != null)
			selectedJob.OnHover(false);
		selectedJob = sel;
		selectedJob.OnHover(true);

		if (PlatformSimulator.Instance.SimulateAndroid()) {
			GetButton(SD_ButtonState.Accept).isEnabled = selectedJob.IsPossible;
		}
	}

	public void AcceptJobSelection()
	{
		if(selectedJob != null && selectedJob.buttonActive)
		{
			ChooseJob(selectedJob.GetJob);
		}
	}

	public void RevertJobSelection()
	{
		if(LeftSide.GetActiveCombatant.job != null)
		{
			LeftSide.GetActiveCombatant.RemoveJob(false);
			LeftSide.UpdateSide();
			Refresh();
		}
	}
	
	/// <summary>
	/// Picking the job the combatant already holds removes it and returns false. Otherwise a job
	/// that passes CanDo branches on recepies[0]: an empty list means a question or a direct
	/// assignment, and a non-empty list opens the crafting list. Returns false for removal, the
	/// retreat notice or a failed CanDo.
	/// </summary>
	public bool ChooseJob(Jobs job)
	{
        Book.OpenBook(BookStates.None, BookStates.None);

		if(LeftSide.GetActiveCombatant.job != null)
		{
			if(job.info.ident == LeftSide.GetActiveCombatant.job.ident)
			{
				LeftSide.GetActiveCombatant.RemoveJob(false);
				LeftSide.UpdateSide();
				Refresh();
				return false;
			}
		}
		if(job.CanDo())
		{
			tempJob = job;
			
			//Implemented a retreat notification instead of a retreat question!
			if(Book.state != Book.State.none  && tempJob.recepies[0].Count == 0)
			{
				NotificationManager.DisplayNotification("JobRetreat","JobRetreat_Text", 2);
				return false;
			}
				
			if(tempJob.recepies[0].Count == 0)
			{
				if(LeftSide.GetActiveCombatant.MainCharacter || ZombieManager.GetInstance().partyManager.IsInParty(LeftSide.GetActiveCombatant))
				{
					Question();
					return true;
				}
			}
			
			if(tempJob.recepies[0].Count > 0 ){
				selection.SetActive(false);
				crafting.LoadRecepies(tempJob.GetRecepies(LeftSide.GetActiveCombatant));
			}else{
				AssignJob();
			}
			return true;
		}
		NotificationManager.DisplayNotification("Job_Problem","Job_Problem_Text", 1);
		return false;
	}
	
	/// <summary>
	/// Called from CraftingInterface.Accept; consumables and syringes are refused while the
	/// consumables inventory is at its limit.
	/// </summary>
	public void SetRecepie(Recepie rec)
	{
        Debug.Log("Recipe Set: " + rec.result.GetItemName());
		if(Book.state != Book.State.none)
		{
			NotificationManager.DisplayNotification("JobRetreat","JobRetreat_Text", 2);
			return;
		}

		if(rec.result.IsConsumable() || rec.result.IsSyringe())
		{
			if(ZombieManager.GetInstance().partyManager.consumeables.items.Count >= ZombieManager.GetInstance().partyManager.consumeables.Limit)
			{
				ItemNotificationManager.DisplayNotification("Inventory_full", string.Empty, 5.0f);
				return;
			}
		}

		tempRec = rec;
		if(LeftSide.GetActiveCombatant.MainCharacter || ZombieManager.GetInstance().partyManager.IsInParty(LeftSide.GetActiveCombatant))
		{
			Question();
		}else{
			AssignJob();
		}
	}
	
	public override void Question ()
	{
		string desc = "Combatant_in_party_desc";
		string extracost = "_extra";
		
		// The main character gets the description key with "_extra" appended.
		if(LeftSide.GetActiveCombatant.MainCharacter)
			desc += extracost;
		
		JoystickManager.Instance.EnterLastBereich = true;
		GuiQuestion.Instance.SetQuestion("Combatant_in_party", desc,"Yes", "No", Feedback);
	}
	
	public void RetreatQuestion()
	{
		GuiQuestion.Instance.SetQuestion("JobRetreat","JobRetreat_Text","Job_Retreat","Job_Abbort", RetreatFeedback);
	}
	
	/// <summary>
	/// On yes the job is assigned; a companion then leaves the party, and the main character
	/// instead triggers NextDay(true). On no, the controller hover returns to the job's showcase
	/// before the pending choice is cleared.
	/// </summary>
	override public void Feedback(bool value)
	{
		if(value)
		{
			AssignJob();
			AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.craft));
			if(!LeftSide.GetActiveCombatant.MainCharacter)
			{
				ZombieManager.GetInstance().partyManager.RemoveFromParty(LeftSide.GetActiveCombatant, false);
			}else{
				ZombieManager.GetInstance().NextDay(true);
			}
		}else{
			if(JoystickManager.IsControllerUsed())
				UICamera.hoveredObject = GetShowcaseForJob(tempJob.info.ident).gameObject;			
			tempJob = null;
			tempRec = null;
		}
	}
	
	public void RetreatFeedback(bool value)
	{
		// Both answers clear the pending choice; only yes also calls Retreat.
		if(value)
		{		
			tempJob = null;
			tempRec = null;
			ZombieManager.GetInstance().adventureManager.Retreat();
		}else{
			tempJob = null;
			tempRec = null;
		}
	}
	
	public void AssignJob()
	{
		// Kept locally because tempJob is cleared before the final hover lookup.
		Jobs job = tempJob;
		if(LeftSide.GetActiveCombatant.job != null)
			LeftSide.GetActiveCombatant.RemoveJob(false);

		LeftSide.GetActiveCombatant.job = ObjectCopier.Clone<JobInfo>(tempJob.info);

		if(tempRec != null)
			AssignCrafting();

		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.craft));
		tempJob = null;
		tempRec = null;
		Refresh();
        Book.UpdateData();
		if(JoystickManager.IsControllerUsed())
			UICamera.hoveredObject = GetShowcaseForJob(job.info.ident).gameObject;
	}
	
	private void AssignCrafting()
	{
		for(int i = 0 ; i < tempRec.costs.Count ; i++)
		{
			// A failed resource update is only logged; the ingredient loop still runs.
			if(!ZombieManager.GetInstance().partyManager.UpdateRessource(tempRec.costs[i].ress, -tempRec.costs[i].value, false))
			{
				Debug.Log("Nope thats wrong!");
			}
		}
		//update ingrediens!
		for(int i = 0 ; i < tempRec.Ingrediens.Count ; i++){
			
			int am = tempRec.Ingrediens[i].amount;
			List<Item> items = ZombieManager.GetInstance().partyManager.GetCraftingItems(tempRec.Ingrediens[i].piece.getItemType(), tempRec.Ingrediens[i].piece.GetQuality());

			// am holds how many are still needed. For a stack, GetItem returns the new count, and
			// the stack is removed when that count is zero or more; a single item is removed and
			// lowers the count by one. The loop stops once am is zero or less.
			for(int j = 0 ; j < items.Count ; j++){
				
				// ItemStack
				if(items[j] is ItemStack){
					am = (items[j] as ItemStack).GetItem(am);
					if(am >= 0){
						ZombieManager.GetInstance().partyManager.RemoveItem(items[j]);
					}
				}
				else // simple Item
				{
					am--;
					ZombieManager.GetInstance().partyManager.RemoveItem(items[j]);
				}
				
				
				if(am <= 0){
					break;
				}
			}			
		}
		
		Recepie rec = ObjectCopier.Clone<Recepie>(tempRec);
		
		Debug.Log(LeftSide.GetActiveCombatant.mCombatantID + " should craft: " + rec.result.GetLocaName());

		// The combatant's job keeps the recipe it should craft.
		LeftSide.GetActiveCombatant.job.itemToCraft = rec;
	}
	
	public void ShowDefaultTooltip()
	{
		tooltip.SetToolTip(Localization.Get("GUI_Jobs"), string.Empty, Localization.Get("JobDefaultText"));
	}
}
