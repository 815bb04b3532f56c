/*
 * Runs the medal upgrade screen. The Instance getter builds it on first use from a prefab under
 * the UI root. ShowUpgradeScreen then loads the upgrade chains from XML once, fills the grid with
 * one element per chain and enters selection mode. Purchases made through SaveUpgrade are only
 * staged in toUpgrade and investedMedals, and the changed flag enables Apply and Revert.
 * ApplyChanges hands the staged list to Progress and saves, while RevertChanges drops it and
 * rebuilds the grid. Leaving without staged changes runs the callback and destroys the screen, so
 * the next access builds a fresh one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class UpgradeScreen : MonoBehaviour {
	public delegate void Notify();
	/// <summary>
	/// Cleared in BackToMain after the screen is destroyed; IsActive reports whether it is set.
	/// </summary>
	private static UpgradeScreen instance;
	private List<UpgradeChain> upgrades;
    /// <summary>
    /// Grid elements, matched to chains by index; they are kept across CreateSkills calls and
    /// reused, so a rebuild only rebinds them.
    /// </summary>
    private List<GuiEndUpgradeChain> guielements = new List<GuiEndUpgradeChain>();
	public UILabel topright;
	public UILabel topleft;
	public UIGrid rightgrid;
	public UILabel NoteHeadline;
	public UILabel NoteText;
	public UILabel NoteCosts;
	public List<Parameter> statsToShow;
	public UILabel statsLabels;
	public UILabel statsValues;
	public UIButton apply;
	public UIButton revert;
	public AudioClip mainmenuMusic;
	public GameObject rightAnchorHelp;
	private Notify Callback;
	[HideInInspector] public int investedMedals = 0;
	/// <summary>
	/// Set by Changed and cleared by apply or revert. While it is false, ShowStats keeps Apply and
	/// Revert disabled and BackToMain closes without asking.
	/// </summary>
	private bool changed = false;
	/// <summary>
	/// Upgrades bought since the last apply or revert; they reach Progress only in ApplyChanges.
	/// </summary>
	private List<Upgrade> toUpgrade = new List<Upgrade> ();

	public static UpgradeScreen Instance {
		get {
			if (instance == null) {
				string name = "EndUpgrade";
				// The mobile prefab is used when PlatformSimulator simulates Android, the same
				// switch CreateSkills uses for its element prefab.
				if(PlatformSimulator.Instance.SimulateAndroid()){ name = "EndUpgrade_mobile"; }
				var prefab = (GameObject)Instantiate (Resources.Load (name));
				var parent = FindObjectOfType<UIRoot> ().gameObject;
				prefab.transform.parent = parent.transform;
				// Reparenting keeps the prefab's world scale, so the local scale is reset to one
				// under the UI root.
				prefab.transform.localScale = Vector3.one;
				instance = prefab.GetComponent<UpgradeScreen> ();
			}
			return instance;
		}
	}
	public static bool IsActive() {
		return instance != null;
	}
    public static void ShowUpgradeScreen (Notify cb = null) {
		if (Instance != null) {
			// Chains are loaded and elements built only on the first show of this instance; later
			// shows only refresh the info.
			if(Instance.upgrades == null){
				Instance.Load ();
				Instance.CreateSkills ();
				Instance.Callback = cb;
			} 
			UpdateInfo ();
			JoystickManager.Instance.EnableNavElements(true, false);
			instance.StartCoroutine(instance.EnterBereich());
			ShowDefaultTooltip ();
		}
	}

    /// <summary>
    /// Runs as a coroutine on the screen, so it stops if the screen object is destroyed before the
    /// 0.1 seconds pass.
    /// </summary>
    private IEnumerator EnterBereich()
    {
        yield return new WaitForSeconds(0.1f);
        GetComponentInChildren<SelektierungsBereich>().EnterSelectionMode();
        yield return null;
    }

	/// <summary>
	/// Called on every localization change while enabled, so the labels and the help panel are
	/// rebuilt in the new language.
	/// </summary>
	void Relocalize(){
		Refresh ();
		ShowDefaultTooltip ();
	}

	void OnEnable(){
		Localization.onLocalize += Relocalize;
	}
	void OnDisable(){
		Localization.onLocalize -= Relocalize;
	}

	public static void Refresh(){
		Instance.CreateSkills ();
		UpdateInfo ();
	}

	public static void ShowHelpText (string titel, string text, int costs = 0) {
		Instance.NoteHeadline.text = titel;
		Instance.NoteText.text = text;
		// A cost of zero, the default, clears the cost line instead of showing 0.
		if(costs == 0){
			Instance.NoteCosts.text = string.Empty;
		}else{
			Instance.NoteCosts.text = costs + " " + Localization.Get("Medal_Costs");
		}
	}

	public static void ShowDefaultTooltip(){
		ShowHelpText(Localization.Get("Button_Upgrades"), Localization.Get("Place_Info"));
	}

	public static void UpdateInfo() {
		// The shown medal count is a fixed constant minus investedMedals. Each staged purchase
		// lowers it by its cost, and an apply or revert, which zeroes investedMedals, restores it.
		Instance.topright.text = string.Format(Localization.Get("Medal_Info"), 25252525 - Instance.investedMedals);
		Instance.topleft.text =  string.Format(Localization.Get("Death_Info"), Progress.Instance.deaths);
        Instance.ShowStats();
	}
	
	/// <summary>
	/// Stages a purchase. With a cost of 2 on top of 3 already invested, investedMedals becomes 5
	/// and the top-right count is the constant minus 5.
	/// </summary>
	public void SaveUpgrade(Upgrade up){
		investedMedals += up.medalCosts;
		toUpgrade.Add (up);
		Changed ();
		UpdateInfo();
	}

	public void ShowStats () {
		statsLabels.text = Stats.GetStatReport(statsToShow);
		statsValues.text = Stats.GetStatReportValues(statsToShow);
		// Only disables the buttons; enabling happens in Changed, so a refresh never re-enables
		// them.
		if(!changed){
			apply.isEnabled = false;
			revert.isEnabled = false;
		}
	}

	/// <summary>
	/// Rebinds existing elements to chains by index and adds a grid child only where no element
	/// exists yet. For example, 5 chains and 3 elements reuse elements 0 to 2 and create 3 and 4;
	/// elements beyond the current chain count stay untouched.
	/// </summary>
	public void CreateSkills () {
		var first = (GameObject)Resources.Load ("Upgrade");
		if(PlatformSimulator.Instance.SimulateAndroid()){ 
			first = (GameObject)Resources.Load ("UpgradeMobile_big");
			rightgrid.cellHeight = 200;
		}
		for (int i = 0; i < upgrades.Count; i++){
            if (guielements.Count < i + 1)
            {
                var newupgrade = NGUITools.AddChild(rightgrid.gameObject, first).GetComponent<GuiEndUpgradeChain>();
                guielements.Add(newupgrade);
                newupgrade.SetChain(upgrades[i]);
                // On desktop the element is stretched between the grid and the right helper
                // anchor, ending 40 units short of it; the mobile prefab keeps its own size in
                // 200-high cells.
                if (!PlatformSimulator.Instance.SimulateAndroid())
                {
                    newupgrade.GetComponent<UIWidget>().leftAnchor.target = rightgrid.transform;
                    newupgrade.GetComponent<UIWidget>().rightAnchor.target = rightAnchorHelp.transform;
                    newupgrade.GetComponent<UIWidget>().rightAnchor.absolute = -40;
                }
            }
            else
            {
                guielements[i].SetChain(upgrades[i]);
            }
		}
		// The scroll view is reset before the grid is repositioned, so the list is shown from its
		// start after each rebuild.
		GetComponentInChildren<UIScrollView>().ResetPosition();
		rightgrid.Reposition ();
		// The first chain's key-navigation object becomes what the selection area picks on click.
		GetComponentInChildren<SelektierungsBereich>().SelectedOnClick = guielements[0].GetComponentInChildren<UIKeyNavigation>().gameObject;
	}
	
	public void Changed () {
		changed = true;
		apply.isEnabled = true;
		revert.isEnabled = true;
	}
	
	/// <summary>
	/// With staged changes, the confirmation dialog answers through Feedback instead of closing,
	/// and the screen stays open after that answer.
	/// </summary>
	public void BackToMain(){
		if (changed) {
			Question ();
		} else {
			if(Callback != null) {
				Callback();
				// Cleared after the call, so it fires at most once per screen.
				Callback = null;
			}
			instance.gameObject.SetActive (false);
			// instance is nulled, so the next Instance access instantiates a new prefab and
			// ShowUpgradeScreen loads again.
			Destroy (instance.gameObject);
			instance = null;
		}
	}

	public void Question(){
		GuiQuestion.Instance.SetQuestion("Changed_Skillpoints", "Changed_Skillpoints_question", "Yes", "No", Feedback);
	}
	
	/// <summary>
	/// Yes applies the staged upgrades; No reverts them.
	/// </summary>
	public void Feedback(bool value){
		if (value) {
			ApplyChanges();
		} else {
			RevertChanges();
		}
	}
	
	public void ApplyChanges() {
		Progress.Instance.medals = 25252525;
		// Staged upgrades are appended to Progress before the list is cleared, then written by the
		// save at the end.
		Progress.Instance.upgrades.AddRange (toUpgrade);
		changed = false;
		investedMedals = 0;
		toUpgrade.Clear();
		apply.isEnabled = false;
		revert.isEnabled = false;
		UpdateInfo ();
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		ZombieManager.GetInstance ().Save ();
	}
	
	public void RevertChanges () {
		changed = false;
		investedMedals = 0;
		toUpgrade.Clear ();
		apply.isEnabled = false;
		revert.isEnabled = false;
		// Refresh rebinds every element to its chain and redraws the stats and medal info.
		Refresh ();
		AudioSystem.Instance.StartCoroutine (AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
	}

	/// <summary>
	/// Reads the Upgrades text resource as an XML list of UpgradeChain. The four derived upgrade
	/// types are passed to XmlSerializer so it can deserialize them wherever the XML uses them. If
	/// the resource is missing, upgrades stays unchanged.
	/// </summary>
	public void Load () {
		var textasset = (TextAsset)Resources.Load ("Upgrades", typeof(TextAsset));
		if (textasset != null) {
			var reader = new StringReader (textasset.text);
			var types = new System.Type[]{ typeof(StatUpgrade), typeof(ClassUpgrade), typeof(ItemUpgrade), typeof(LevelUpgrade)};
			var serializer = new XmlSerializer (typeof(List<UpgradeChain>), types);
			upgrades = new List<UpgradeChain> ();
			upgrades = (List<UpgradeChain>)serializer.Deserialize (reader);
		}
	}
}
