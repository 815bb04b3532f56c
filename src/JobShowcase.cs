/*
 * Fills one job tile for the active combatant in the jobs list: icon, name, worker count, cost and
 * production slots, and a highlight. SetInfo binds the tile to a job and its GuiJobs; Refresh
 * recomputes level, availability, effect slots and highlight; UpdateBackground picks the look. In
 * controller or simulated-Android mode the UIButton stays enabled, buttonActive carries
 * availability, and backgrounds are swapped by hand. With a mouse, an unavailable tile's button is
 * disabled and NGUI swaps the sprites.
 */
using UnityEngine;

public class JobShowcase : MonoBehaviour
{
	public UISprite icon;
	public UILabel jobName;
	public EffectShowcase[] effects;
	public GameObject Highlight;
	private Jobs job;
	private GuiJobs jobinterface;
	public UILabel curr;
	public JobTooltipHelper helper;
	[HideInInspector]
	public UISprite spriteBackground;
	[HideInInspector]
	public bool buttonActive = true;
	private UIButton btn;
	/// <summary>
	/// Active combatant's level in this job as of the last SetInfo or Refresh; 0 means not learned,
	/// and OnHover shows no job tooltip for it.
	/// </summary>
	private int lvl;
	private bool isHover;

	public Jobs GetJob { get {return job;}}
	/// <summary>
	/// False while the active combatant is unavailable or sick, or has not learned the job.
	/// </summary>
	public bool IsPossible { get {
			if (LeftSide.GetActiveCombatant.state == CombatantState.Unavailable ||
				LeftSide.GetActiveCombatant.state == CombatantState.Sick ||
				job.GetLevel (LeftSide.GetActiveCombatant) < 1)
				return false;
			else
				return true;
		}}

	void Update()
	{
		if (transform.parent.GetComponent<UIPanel>()) {
			UIPanel panel = transform.parent.GetComponent<UIPanel> ();
			UIWidget wid = GetComponent<UIWidget> ();
			// Each tile takes a third of the parent panel width less 10: a 310-wide panel gives
			// 100.
			wid.width = (int)((panel.width - 10) / 3);
		}
	}

	/// <summary>
	/// Caches btn, which SetInfo uses when the level is below 1.
	/// </summary>
	public void InitShowcase()
	{
		if (btn == null)
			btn = GetComponent<UIButton>();
		spriteBackground = GetComponent<UISprite>();
		isHover = false;
		buttonActive = true;
		UpdateBackground();
	}
	public void SetInfo(Jobs jobdata, GuiJobs interf)
	{
		job = jobdata;
		lvl = job.GetLevel(LeftSide.GetActiveCombatant);
		job.info.lvl = lvl;
		// Level 0 still uses the level-1 sprite: level 0 gives ident_lv1, level 2 gives ident_lv2.
		icon.spriteName = jobdata.info.ident.ToString()+"_lv"+(lvl>0?lvl:1);
		jobName.text = Localization.Get(jobdata.info.ident.ToString());
		jobinterface = interf;
		helper.SetShowcase(job, lvl, jobinterface);
		// Only unlearned jobs keep the helper active, so hovering it can name the talent required.
		if (lvl < 1) {
			if ((JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) || PlatformSimulator.Instance.SimulateAndroid()) {
				buttonActive = false;
				btn.isEnabled = true;
			} else {
				btn.isEnabled = false;
				buttonActive = false;
			}
		} else {
			helper.gameObject.SetActive(false);
		}
	}

	public void Refresh(JobInfo info)
	{
		jobName.text = Localization.Get(job.info.ident.ToString());
		lvl = job.GetLevel(LeftSide.GetActiveCombatant);
		job.info.lvl = lvl;
		icon.spriteName = job.info.ident.ToString()+"_lv"+(lvl>0?lvl:1);
		helper.SetShowcase(job, lvl, jobinterface);

		if ((JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) || PlatformSimulator.Instance.SimulateAndroid()) {
			btn.isEnabled = true;
			helper.gameObject.SetActive (false);
		}
		// The same test as IsPossible.
		if (LeftSide.GetActiveCombatant.state == CombatantState.Unavailable ||
			LeftSide.GetActiveCombatant.state == CombatantState.Sick ||
			job.GetLevel(LeftSide.GetActiveCombatant) < 1) {
			if ((JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) || PlatformSimulator.Instance.SimulateAndroid()) {
				buttonActive = false;
				btn.isEnabled = true;				
			} else {
				btn.isEnabled = false;
				buttonActive = false;
				helper.gameObject.SetActive(true);
			}
		} else {
			if ((JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) || PlatformSimulator.Instance.SimulateAndroid()) {
				buttonActive = true;
				btn.isEnabled = true;
				helper.gameObject.SetActive (false);
			}else
			{
				btn.isEnabled = true;
				buttonActive = true;
				helper.gameObject.SetActive(false);
			}
		}
		bool possible = job.CanDo ();
		icon.spriteName = job.info.ident.ToString()+"_lv"+(job.GetLevel(LeftSide.GetActiveCombatant) > 0? job.GetLevel(LeftSide.GetActiveCombatant) : 1);
		// Shows assigned workers over maxValue, or 0 when the job has no Organigram entry.
		if(ZombieManager.GetInstance().partyManager.Organigram.ContainsKey(job.info.ident) ){
			curr.text = ZombieManager.GetInstance ().partyManager.Organigram [job.info.ident].ToString () + "/" + job.maxValue;
		}else
		{
			curr.text = "0/" + job.maxValue;
		}
		ZombieCamp clan = ZombieManager.GetInstance().partyManager;
		int cost= 0;
		int prod = 0;
		// Production row for the level: level 3 uses row 2, while levels 0 and 1 both use row 0.
		int lvldx = job.info.lvl>0? job.info.lvl-1 : 0;
		// Slots take all costs first, then production ranges, and the rest are hidden. With 2
		// costs, 1 product and 4 slots, slots 0–1 show costs, slot 2 shows production, and slot 3
		// is hidden. A positive cost also passes current stock; any other cost passes -1.
		for(int i = 0; i < effects.Length; i++) 
		{
			if(cost < job.info.costs.Count && cost+prod <=i ){
				effects[i].gameObject.SetActive(true);
				if(job.info.costs[cost].value > 0)
				{
					effects [i].SetEffect(job.info.costs [cost].ress.ToString(), job.info.costs [cost].value, clan.GetRessource (job.info.costs [cost].ress));
				}else
				{
					effects [i].SetEffect(job.info.costs [cost].ress.ToString(), job.info.costs [cost].value, -1);
				}
				cost++;
			}else if(prod < job.info.production[lvldx].Count && cost+prod <=i ){
				effects[i].gameObject.SetActive(true);
				effects[i].SetEffect(job.info.production[lvldx][prod].ress.ToString(), 
					job.info.production[lvldx][prod].min + "-" + job.info.production[lvldx][prod].max);
				prod++;
			}else
			{
				effects[i].gameObject.SetActive(false);
			}
		}

		// The highlight marks the tile whose ident matches info; a null info clears it.
		if(info != null && info.ident ==  job.info.ident)
		{

			if(this.Highlight != null)
				Highlight.SetActive(true);
		}else
		{
			if(this.Highlight!= null)
				Highlight.SetActive(false);
		}
		UpdateBackground();
	}
	
	public void DoJob()
	{
		// In controller mode an unavailable tile ignores clicks. On simulated Android the first
		// tap selects, and a second tap on the selected, possible job accepts it.
		if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive && !buttonActive)
			return;

		isHover = false;
		if (PlatformSimulator.Instance.SimulateAndroid ()) {
			if (jobinterface.SelectedJob == this && IsPossible)
				jobinterface.AcceptJobSelection ();
			else
				jobinterface.SelectJob (this);
		} else {
			jobinterface.ChooseJob (job);
		}
	}
	
	public void OnHover(bool value)
	{
		isHover = value;
		if (value && lvl >= 1) {
			string t = Localization.Get(job.info.ident.ToString());
			string t2 = Localization.Get("Label_lvl")+": "+lvl.ToString();
			string t3 = Localization.Get(job.info.ident.ToString()+"_desc");
			jobinterface.tooltip.SetToolTip(t,t2,t3);
		} else {
			jobinterface.ShowDefaultTooltip();	
		}
		// The highlight sprite variants are set by hand here, and the hover is passed on to the
		// helper.
		if ((JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) || PlatformSimulator.Instance.SimulateAndroid()) {
			if (isHover) {
				if (buttonActive)
					spriteBackground.spriteName = "bg_job_highlight";
				else
					spriteBackground.spriteName = "bg_job_unavailable_highlight";
			}else{
				if (buttonActive)
					spriteBackground.spriteName = "bg_job";
				else
					spriteBackground.spriteName = "bg_job_unavailable";
			}
			helper.HoverForControler(value);
		}else
		{
		}
	}

	public void UpdateBackground()
	{
		// Clearing tweenTarget stops NGUI from recoloring, so the sprite chosen from buttonActive
		// stands. The mouse branch instead hands colors and sprites to the button.
		if ((JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive) || PlatformSimulator.Instance.SimulateAndroid()) {
			//weil das button prefab nicht ka... mit der bedigung was jetzt wie aussehen muss
			if (btn == null)
				btn = GetComponent<UIButton>();
			btn.isEnabled = true;
			btn.tweenTarget = null;
			if(buttonActive)
				spriteBackground.spriteName = "bg_job";
			else
				spriteBackground.spriteName = "bg_job_unavailable";
		}else
		{
			if (btn == null)
				btn = GetComponent<UIButton>();
			btn.tweenTarget = gameObject;
			btn.disabledColor = Color.gray;
			btn.pressed = Color.black;
			btn.hover = Color.white;
			btn.defaultColor = Color.white;
			btn.UpdateColor(true);
			btn.normalSprite = "bg_job";
			btn.hoverSprite = "bg_job_highlight";
			btn.disabledSprite = "bg_job_unavailable";
			if(buttonActive)
				spriteBackground.spriteName = "bg_job";
			else
				spriteBackground.spriteName = "bg_job_unavailable";
		}
	}
}
