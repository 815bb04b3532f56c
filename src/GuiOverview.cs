using UnityEngine;
using System;

public class GuiOverview : Page {
    private UIGrid grid;
    private UIScrollView scrollView;
    private GameObject prefab;
    private System.Collections.Generic.List<MemberOverview> members = new System.Collections.Generic.List<MemberOverview>();
    ManagerSama manager;
    void Awake(){
        manager = GameObject.FindObjectOfType<ManagerSama>();
        scrollView = GetComponentInChildren<UIScrollView>();
        grid = GetComponentInChildren<UIGrid>();

        string source = "MemberOverview";
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            source = "MemberOverview_mobile";
            grid.cellHeight = 210;
        }

        this.prefab = (GameObject)Resources.Load(source);

    }

    void Start()
    {
        JoystickManager.controllerMode += SwitchControl;
    }

    void OnDestroy()
    {
        JoystickManager.controllerMode -= SwitchControl;
    }

    void SwitchControl()
    {
        if (GetComponentInChildren<UIAlignChild>() != null)
        {
            GetComponentInChildren<UIAlignChild>().enabled = JoystickManager.IsControllerUsed();
        }
    }

	public override void UpdateData (){
		Debug.Log("Update Overview");

        if (Book.state == Book.State.none)
            CreateCampOverview();
		else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
			CreateDefenseOverview();
		else
			CreatePartyOverview();

        if (scrollView.GetComponent<UIAlignChild>() != null)
        {
            GetComponentInChildren<UIAlignChild>().enabled = JoystickManager.IsControllerUsed();
        }

        this.scrollView.ResetPosition();

        if(GetComponentInChildren<SelektierungsBereich>() != null && members.Count > 0)
        {
            GetComponentInChildren<SelektierungsBereich>().SelectedOnClick = members[0].gameObject;
        }

        if (PlatformSimulator.Instance.SimulateAndroid())
            scrollView.verticalScrollBar.gameObject.SetActive(false);
	}

    public void UpdateQuick()
    {
        Debug.Log("Update Overview without scrolling");

        if (Book.state == Book.State.none)
            CreateCampOverview();
        else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
            CreateDefenseOverview();
        else
            CreatePartyOverview();

        if (GetComponentInChildren<SelektierungsBereich>() != null && members.Count > 0)
        {
            GetComponentInChildren<SelektierungsBereich>().SelectedOnClick = members[0].gameObject;
        }
    }
	
	public void CreatePartyOverview(){
		
		System.Collections.Generic.List<Combatant> party = manager.partyManager.GetParty();
		
		for(int i = 0; i < party.Count; i++){
			if (i >= this.members.Count){
				GameObject obj = NGUITools.AddChild(this.grid.gameObject, this.prefab);
				obj.GetComponent<UIWidget>().leftAnchor = this.grid.GetComponent<UIWidget>().leftAnchor;
				obj.GetComponent<UIWidget>().rightAnchor = this.grid.GetComponent<UIWidget>().rightAnchor;

				this.members.Add(obj.GetComponent<MemberOverview>());
			}
			
			this.members[i].gameObject.SetActive(true);

            this.members[i].SetMember((ZombieCombatant)party[i], new MemberOverview.ShowCombatant(LeftSide.ShowInventoryCombatant));

			
			this.members[i].parent = this;

            this.members[i].SetHighlighted(party[i] == LeftSide.GetActiveCombatant);

        }

        if (this.members.Count > party.Count){
			int j = party.Count;
			while(j < this.members.Count)
				this.members[j++].gameObject.SetActive(false);
		}

		this.grid.Reposition();

		
	}

    public void CreateDefenseOverview()
    {

        System.Collections.Generic.List<Combatant> guards = manager.partyManager.GetCampGuards();

        for (int i = 0; i < guards.Count; i++)
        {
            if (i >= this.members.Count)
            {
                GameObject obj = NGUITools.AddChild(this.grid.gameObject, this.prefab);
                obj.GetComponent<UIWidget>().leftAnchor = this.grid.GetComponent<UIWidget>().leftAnchor;
                obj.GetComponent<UIWidget>().rightAnchor = this.grid.GetComponent<UIWidget>().rightAnchor;

                this.members.Add(obj.GetComponent<MemberOverview>());
            }

            this.members[i].gameObject.SetActive(true);

            this.members[i].SetMember((ZombieCombatant)guards[i], new MemberOverview.ShowCombatant(LeftSide.ShowInventoryCombatant));


            this.members[i].parent = this;

            this.members[i].SetHighlighted(guards[i] == LeftSide.GetActiveCombatant);

        }

        if (this.members.Count > guards.Count)
        {
            int j = guards.Count;
            while (j < this.members.Count)
                this.members[j++].gameObject.SetActive(false);
        }

        this.grid.Reposition();


    }

    public void CreateCampOverview(){
		
		System.Collections.Generic.List<Combatant> combatants = new System.Collections.Generic.List<Combatant>(manager.partyManager.GetParty()); 
        System.Collections.Generic.List<Combatant> combatants2 = new System.Collections.Generic.List<Combatant>(manager.partyManager.GetCombatants());

        foreach (Combatant c in combatants)
        {
            combatants2.Remove(c);
        }

        System.Collections.Generic.List<Combatant> combatants3 = new System.Collections.Generic.List<Combatant>(manager.partyManager.GetDeadGuys());

		int i = 0;
		for(; i < combatants.Count; i++){
			if (i >= this.members.Count){
				GameObject obj = NGUITools.AddChild(this.grid.gameObject, this.prefab);
				obj.GetComponent<UIWidget>().leftAnchor = this.grid.GetComponent<UIWidget>().leftAnchor;
				obj.GetComponent<UIWidget>().rightAnchor = this.grid.GetComponent<UIWidget>().rightAnchor;
				
				this.members.Add(obj.GetComponent<MemberOverview>());
			}
			
			this.members[i].gameObject.SetActive(true);
			this.members[i].SetMember((ZombieCombatant)combatants[i], new MemberOverview.ShowCombatant(LeftSide.ShowInventoryCombatant));	
			
			this.members[i].parent = this;

            this.members[i].SetHighlighted(combatants[i] == LeftSide.GetActiveCombatant);
		}
        int j = 0;
        for (; j < combatants2.Count; j++)
        {
            if ((i + j) >= this.members.Count)
            {
                GameObject obj = NGUITools.AddChild(this.grid.gameObject, this.prefab);
                obj.GetComponent<UIWidget>().leftAnchor = this.grid.GetComponent<UIWidget>().leftAnchor;
                obj.GetComponent<UIWidget>().rightAnchor = this.grid.GetComponent<UIWidget>().rightAnchor;

                this.members.Add(obj.GetComponent<MemberOverview>());
            }

            this.members[i + j].gameObject.SetActive(true);
            this.members[i + j].SetMember((ZombieCombatant)combatants2[j], new MemberOverview.ShowCombatant(LeftSide.ShowInventoryCombatant));

            this.members[i + j].parent = this;

            this.members[i + j].SetHighlighted(combatants2[j] == LeftSide.GetActiveCombatant);
        }

        int p = 0;
        for (; p < combatants3.Count; p++)
        {
            if ((i + j + p) >= this.members.Count)
            {
                GameObject obj = NGUITools.AddChild(this.grid.gameObject, this.prefab);
                obj.GetComponent<UIWidget>().leftAnchor = this.grid.GetComponent<UIWidget>().leftAnchor;
                obj.GetComponent<UIWidget>().rightAnchor = this.grid.GetComponent<UIWidget>().rightAnchor;

                this.members.Add(obj.GetComponent<MemberOverview>());
            }

            this.members[i + j + p].gameObject.SetActive(true);
            this.members[i + j + p].SetMember((ZombieCombatant)combatants3[p], null);

            this.members[i + j + p].parent = this;
        }

        if (this.members.Count > combatants.Count + combatants2.Count + combatants3.Count)
        {
            int k = combatants.Count + combatants2.Count + combatants3.Count;
            while (k < this.members.Count)
                this.members[k++].gameObject.SetActive(false);
        }
		
		this.grid.Reposition();
		
	}

#if DEBUG
    void OnGUI()
    {
        if (ZombieManager.debug)
        {
            if (GUI.Button(new Rect(20, 320, 140, 30), "Give 100 XP"))
            {
                LeftSide.GetActiveCombatant.AddXP(100);
                LeftSide.GetActiveCombatant.LevelUp();
                if (Book.state == Book.State.none)
                {
                    members[ZombieManager.GetInstance().partyManager.GetCombatantNumber(LeftSide.GetActiveCombatant, true)].experience.SetProgress(LeftSide.GetActiveCombatant.Exp, LeftSide.GetActiveCombatant.GetRequiredXP());
                }
                else
                {
                    members[ZombieManager.GetInstance().partyManager.GetPartyNumber(LeftSide.GetActiveCombatant)].experience.SetProgress(LeftSide.GetActiveCombatant.Exp, LeftSide.GetActiveCombatant.GetRequiredXP());
                }
            }
            if (GUI.Button(new Rect(20, 290, 140, 30), "Give 100 Skillpoints"))
            {
                LeftSide.GetActiveCombatant.mFreeTalentPoints = 100;
            }
        }
    }
#endif
}
