using UnityEngine;

/// <summary>
/// The combat HUD: the bar with the talents, skills and targets of the party member whose turn it
/// is, the health and buffs of the fighters, and the fight overlay.
/// </summary>
public class DeadAgeCombatHUD : MonoBehaviour
{
	private static DeadAgeCombatHUD instance;

	public static DeadAgeCombatHUD Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<DeadAgeCombatHUD>();
			return instance;
		}
	}

	public DeadAgeHUDBar bar;
	public GameObject overlay;

	// health and buffs of the party (goodGuys order) and of the enemies (guiBadGuys order)
	public InfoBar[] partyHealth = new InfoBar[0];
	public CombatHUDBuffList[] partyBuffs = new CombatHUDBuffList[0];
	public InfoBar[] enemyHealth = new InfoBar[0];
	public CombatHUDBuffList[] enemyBuffs = new CombatHUDBuffList[0];

	public Combatant whosTurnIsIt;
	private bool visible;

	public Combatant WhosTurnIsIt
	{
		get { return whosTurnIsIt; }
		set { whosTurnIsIt = value; }
	}

	void Awake()
	{
		instance = this;
		if (bar == null)
			bar = GetComponentInChildren<DeadAgeHUDBar>(true);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public DeadAgeHUDBar GetHUDBar()
	{
		return bar;
	}

	// shows the bar for the party member whose turn it is, or hides it
	public void Visible(bool pVisible)
	{
		visible = pVisible;
		if (bar != null)
		{
			bar.gameObject.SetActive(pVisible);
			if (pVisible && whosTurnIsIt != null)
			{
				bar.Init();
				bar.StartCombatHud();
			}
		}
		UpdateUI();
	}

	public bool IsVisible()
	{
		return visible;
	}

	public void OverlayActive(bool pActive)
	{
		if (overlay != null)
			overlay.SetActive(pActive);
	}

	public void UpdateUI()
	{
		ZombieManager zm = ZombieManager.GetInstance();
		if (zm == null || zm.combatManager == null)
			return;
		Fill(zm.combatManager.goodGuys, partyHealth, partyBuffs, zm.combatManager.FightActive);
		Fill(zm.combatManager.guiBadGuys, enemyHealth, enemyBuffs, zm.combatManager.FightActive);
	}

	// the fighters' health and buffs show while a fight is on; its end (CloseCombatHUD) hides them
	void Fill(System.Collections.Generic.List<Combatant> fighters, InfoBar[] health, CombatHUDBuffList[] buffs, bool fight)
	{
		for (int i = 0; i < health.Length; i++)
		{
			bool show = fight && i < fighters.Count && fighters[i] != null;
			health[i].gameObject.SetActive(show);
			if (show)
				health[i].SetProgress(fighters[i].GetCurrentHPasInt(), (int)fighters[i].CalculateMaxHP(false));
		}
		for (int i = 0; i < buffs.Length; i++)
		{
			bool show = fight && i < fighters.Count && fighters[i] != null;
			buffs[i].gameObject.SetActive(show);
			if (show)
			{
				buffs[i].SetCombatant(fighters[i]);
				buffs[i].UpdateBuffs();
			}
		}
	}
}
