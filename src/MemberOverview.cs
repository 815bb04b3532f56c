/*
 * Shows one combatant as a row of the overview list: portrait, name, status, health, experience,
 * and either a job icon or a party slot. SetMember fills every widget from a ZombieCombatant and
 * stores a callback. A null callback turns the row into a dead entry with empty health and a death
 * marker. OnClick and controller hover turn the stored combatant back into an index for the
 * current mode and pass it to that callback. GuiOverview owns these rows, reuses them across
 * refreshes and sets parent, which hover uses to find the list's centering component.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class MemberOverview : MonoBehaviour {
	public UISprite memberIcon;	
	public UILabel memberName;
    public InfoBar health;
    public InfoBar experience;
    public GameObject deathMarker;

    public UISprite jobIcon;
    public UISprite partyindicator;
    public UILabel partyPos;
    public UILabel maxlevel;
    public GameObject status;
    public GameObject highlight;

	/// <summary>
	/// Receives the combatant's index in the list for the current mode, not the combatant itself.
	/// </summary>
	public delegate void ShowCombatant(int combatant);
	
	/// <summary>
	/// GuiOverview sets this after each SetMember. OnHover reads it without a null check, so it
	/// must be set before any controller hover reaches this row.
	/// </summary>
	[HideInInspector]
	public GuiOverview parent;
	
	private Combatant activeMember;
	/// <summary>
	/// Null for dead entries; OnClick and OnHover then do nothing.
	/// </summary>
	private ShowCombatant callback;
	
	public Combatant Member{
		get{return this.activeMember;}
	}
	
	/// <summary>
	/// Called on every refresh for reused rows, so it must overwrite everything left over from the
	/// combatant shown before.
	/// </summary>
	public void SetMember(ZombieCombatant combatant, ShowCombatant callbackFunction){
		
		this.memberIcon.spriteName = combatant.Portrait;

        // Every optional widget is reset first; the later branches switch back on only what
        // applies to this combatant.
        jobIcon.gameObject.SetActive(false);
        partyindicator.gameObject.SetActive(false);
        partyPos.text = string.Empty;
        maxlevel.enabled = false;

        // The player's own name comes from the dialogue system's PlayerName variable; other
        // combatants use their localized ID.
        if (combatant.MainCharacter)
        {
            memberName.text = Lua.Run("return Variable[\"PlayerName\"]").AsString;
        }
        else {
            memberName.text = Localization.Get(combatant.mCombatantID);
        }

        // The status label and its tooltip share one key suffix. For example, Sick gives
        // Attrib_Status_verletzt as the headline key and Attrib_Status_verletzt_Tooltip as the
        // text key.
        string id = GetStatusId(combatant.state);
        status.GetComponentInChildren<UILabel>().text = Localization.Get("Attrib_Status_" + id);
        status.GetComponent<GuiTooltipCaller>().headlineLocaKey = "Attrib_Status_" + id;
        status.GetComponent<GuiTooltipCaller>().textLocaKey = "Attrib_Status_" + id + "_Tooltip";

        this.experience.SetProgress(combatant.Exp, combatant.GetRequiredXP());

		if (callbackFunction != null){
			this.health.SetProgress((int)combatant.GetCurrentHP(), (int)combatant.CalculateMaxHP(true));
			this.deathMarker.SetActive(false);
            // The max-level label stays visible only when the level equals the cap and the next
            // check finds no pending XP.
            if (combatant.Level == combatant.GetMaxLevel())
            {
                maxlevel.enabled = true;
            }
            // A gap between total XP and Exp means XP arrived since the last display. LevelUp is
            // applied here, and the bar animates toward the total, told whether a level was
            // gained.
            if (combatant.GetTotalXP() != combatant.Exp)
            {
                maxlevel.enabled = false;
                bool levelup = combatant.LevelUp();
                this.experience.IncreaseProgress(combatant.GetTotalXP(), combatant.GetRequiredXP(), levelup);
            }

            // A job takes precedence over the party slot. The sprite name joins ident and level:
            // ident hunt at lvl 2 gives hunt_lv2.
            if (combatant.job != null)
            {
                jobIcon.gameObject.SetActive(true);
                jobIcon.spriteName = combatant.job.ident + "_lv" + combatant.job.lvl;
            }
            else if (ZombieManager.GetInstance().partyManager.IsInParty(combatant))
            {
                partyindicator.gameObject.SetActive(true);
                // Party numbers are zero-based, so index 0 shows 1/3.
                partyPos.text = (ZombieManager.GetInstance().partyManager.GetPartyNumber(combatant) +1) + "/3";
            }
		}
		else{
			// Dead entries show zero out of their maximum health.
			this.health.SetProgress(0, (int)combatant.CalculateMaxHP(true));
			this.deathMarker.SetActive(true);	
		}
		
		this.activeMember = combatant;		
		this.callback = callbackFunction;
	}

    public void SetHighlighted(bool value)
    {
        highlight.SetActive(value);
    }

	/// <summary>
	/// The index getter matches the mode GuiOverview used to fill the list: all combatants in camp,
	/// guards while the camp is defended, otherwise the party.
	/// </summary>
	public void OnClick(){
		if (this.callback != null){
            if(Book.state == Book.State.none)
                this.callback(ZombieManager.GetInstance().partyManager.GetCombatantNumber(this.activeMember, true));
            else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
                this.callback(ZombieManager.GetInstance().partyManager.GetGuardNumber(this.activeMember));
            else
                this.callback(ZombieManager.GetInstance().partyManager.GetPartyNumber(this.activeMember));
		}
	}

    void OnHover(bool value)
    {
        // Acts only when a controller is used without the mouse and the hover begins. It centers
        // the list on this row, preferring an enabled UIAlignChild over UICenterOnChild.
        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive && value)
        {
            if (parent.GetComponentInChildren<UIAlignChild>() != null && parent.GetComponentInChildren<UIAlignChild>().enabled)
            {
                parent.GetComponentInChildren<UIAlignChild>().CenterOn(this.transform);
            }
            else if(parent.GetComponentInChildren<UICenterOnChild>() != null && parent.GetComponentInChildren<UICenterOnChild>().enabled)
            {
                parent.GetComponentInChildren<UICenterOnChild>().CenterOn(this.transform);
            }

            if (callback != null)
            {
                // Skips the callback when this row already holds the active combatant, so repeated
                // hovering does not reselect it.
                if (activeMember != LeftSide.GetActiveCombatant)
                {
                    if (Book.state == Book.State.none)
                        this.callback(ZombieManager.GetInstance().partyManager.GetCombatantNumber(this.activeMember, true));
                    else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
                        this.callback(ZombieManager.GetInstance().partyManager.GetGuardNumber(this.activeMember));
                    else
                        this.callback(ZombieManager.GetInstance().partyManager.GetPartyNumber(this.activeMember));
                }
            }
        }
    }

    /// <summary>
    /// Sets only the tooltip keys, using the same state-to-key mapping as GetStatusId.
    /// </summary>
    private void SetStatusTooltip(CombatantState state)
    {
        string st = string.Empty;
        switch (state)
        {
            case CombatantState.None:
                st = "ok";
                break;
            case CombatantState.Unavailable:
                st = "nichtansprechbar";
                break;
            case CombatantState.Sad:
                st = "traurig";
                break;
            case CombatantState.Hungry:
                st = "hunrig";
                break;
            case CombatantState.Sick:
                st = "verletzt";
                break;
            case CombatantState.Death:
                st = "tod";
                break;
            case CombatantState.HasJob:
                st = "job";
                break;
            default:
                st = "ok";
                break;
        }

        status.GetComponent<GuiTooltipCaller>().headlineLocaKey = "Attrib_Status_" + st;
        status.GetComponent<GuiTooltipCaller>().textLocaKey = "Attrib_Status_" + st + "_Tooltip";
    }

    /// <summary>
    /// Maps a state to the suffix of its localization keys; any state not listed falls back to ok.
    /// </summary>
    private string GetStatusId(CombatantState state)
    {
        string st = string.Empty;
        switch (state)
        {
            case CombatantState.None:
                st = "ok";
                break;
            case CombatantState.Unavailable:
                st = "nichtansprechbar";
                break;
            case CombatantState.Sad:
                st = "traurig";
                break;
            case CombatantState.Hungry:
                st = "hunrig";
                break;
            case CombatantState.Sick:
                st = "verletzt";
                break;
            case CombatantState.Death:
                st = "tod";
                break;
            case CombatantState.HasJob:
                st = "job";
                break;
            default:
                st = "ok";
                break;
        }
        return st;
    }
}
