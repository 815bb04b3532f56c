/*
 * Controls the left page of the book UI. ChangeState shows and refreshes the member area for the
 * inventory and notes pages and hides it for other states; the Show methods switch pages,
 * sometimes adjusting the right page too. A static index, shared by the party, camp guard and camp
 * combatant lists, picks the member on display. The Next and Prev methods step that index with
 * wrap-around and refresh the book, and GetActiveCombatant resolves it against the list that fits
 * the current book and camp state.
 */
using UnityEngine;
using System.Linq;

public class LeftSide : BookSide
{
    /// <summary>
    /// One index serves all three member lists, so switching lists keeps the number even when it is
    /// out of range for the new list; GetActiveCombatant corrects that.
    /// </summary>
    private static int activeCombatantantNr;
    public static LeftSide instance = null;
    public BookState memberArea;
    public UILabel skillPointNotifier;

    private void Awake()
    {
        // The static instance lets the static members reach this page.
        instance = this;
    }

    public override bool IsLeftSide()
    {
        return true;
    }

    public override bool ChangeState(BookStates newState, bool manually = false)
    {
        switch (newState)
        {
            case BookStates.Inventory:
            case BookStates.Notes:
                if(memberArea != null && memberArea.Object != null)
                {
                    memberArea.Object.Activate();
                    memberArea.Object.UpdateData();
                }
                break;
            // None leaves the member area as it is.
            case BookStates.None:
                break;
            default:
                if (memberArea != null && memberArea.Object != null)
                {
                    memberArea.Object.Deactivate();
                }
                break;
        }

        return base.ChangeState(newState, manually);
    }

    public static void UpdateSide()
    {
        instance.UpdateData();
    }

    /// <summary>
    /// Refreshes the member area only on the inventory and notes pages, before the base refresh.
    /// </summary>
    public override void UpdateData()
    {
            switch (state)
            {
                case BookStates.Inventory:
                case BookStates.Notes:
                    if(memberArea != null && memberArea.Object != null)
                    {
                        memberArea.Object.UpdateData();
                    }
                    break;
            }

        base.UpdateData();
    }

    public void ShowNotes()
    {
        ChangeState(BookStates.Notes, true);
    }

    public void ShowInventory()
    {
        // In the tutorial, a successful switch to inventory also turns the right page to the camp
        // inventory.
        if(ChangeState(BookStates.Inventory, true) && ZombieManager.GetInstance().tutorial)
        {
            Book.Instance.Right.ChangeState(BookStates.CampInventory);
        }
        EnterFirstBereich(memberArea.Object);
    }

    public void ShowOverview()
    {
        ChangeState(BookStates.Overview, true);
        EnterFirstBereich();
    }

    public void ShowShopInventory()
    {
        ChangeState(BookStates.Shop, true);
        // Clears the camp inventory filter when the right page shows it alongside the shop.
        if (Book.Instance.Right.ActiveState.State == BookStates.CampInventory)
        {
            GuiPartyInventory.SetAdvancedFilter(GuiList.ItemType.none, 0, false);
        }
        EnterFirstBereich();
    }

    public static void NextPartyMember()
    {
        activeCombatantantNr++;
        // Wraps past the end: with three members, stepping forward from 2 gives 0, and stepping
        // back from 0 gives 2.
        if (activeCombatantantNr >= ZombieManager.GetInstance().partyManager.party.Count)
        {
            activeCombatantantNr = 0;
        }

        Book.UpdateData();
    }

    public static void PrevPartyMember()
    {
        activeCombatantantNr--;
        if (activeCombatantantNr < 0)
        {
            activeCombatantantNr = ZombieManager.GetInstance().partyManager.party.Count - 1;
        }

        Book.UpdateData();
    }

    public static void NextGuardMember()
    {
        activeCombatantantNr++;
        if (activeCombatantantNr >= ZombieManager.GetInstance().partyManager.GetCampGuards().Count)
        {
            activeCombatantantNr = 0;
        }

        Book.UpdateData();
    }

    public static void PrevGuardMember()
    {
        activeCombatantantNr--;
        if (activeCombatantantNr < 0)
        {
            activeCombatantantNr = ZombieManager.GetInstance().partyManager.GetCampGuards().Count - 1;
        }

        Book.UpdateData();
    }

    public static void NextCampMember()
    {
        activeCombatantantNr++;
        if (activeCombatantantNr >= ZombieManager.GetInstance().partyManager.combatants.Count)
        {
            activeCombatantantNr = 0;
        }

        Book.UpdateData();
    }

    public static void PrevCampMember()
    {
        activeCombatantantNr--;
        if (activeCombatantantNr < 0)
        {
            activeCombatantantNr = ZombieManager.GetInstance().partyManager.combatants.Count - 1;
        }

        Book.UpdateData();
    }

    /// <summary>
    /// Refreshes every state object on this page, not only the active one.
    /// </summary>
    public void UpdateFields()
    {
        foreach (var bs in states)
        {
            bs.Object.UpdateData();
        }
    }

    public static void ShowInventoryCombatant(int member = -1)
    {
        // Compared before the index changes. Asking for the member already shown opens the
        // inventory. Any other member only becomes the index and, on the overview page, refreshes
        // the overview and the right page. The default -1 keeps the current index.
        var isActiveMember = activeCombatantantNr == member;

        if (member >= 0)
        {
            activeCombatantantNr = member;
        }

        if (instance != null)
        {
            if (isActiveMember)
            {
                instance.ShowInventory();
            }
            else if (instance.activeState.State == BookStates.Overview)
            {
                (instance.activeState.Object as GuiOverview).UpdateQuick();
                Book.Instance.Right.UpdateData();
            }
        }
    }

    public static int GetActiveCombatantNumber
    {
        get { return activeCombatantantNr;}
        set { activeCombatantantNr = value; }
    }

    public static ZombieCombatant GetActiveCombatant
    {
        get
        {
            ZombieCombatant returnCombatant = null;

            // With book state none the camp combatant list is used, during camp defence the guard
            // list, and otherwise the party list. An index with no member is stepped forward once,
            // which wraps to 0 when past the end, and then the lookup is repeated.
            if (Book.state == Book.State.none)
            {
                if (ZombieManager.GetInstance().partyManager.GetCombatantByNumber(activeCombatantantNr, true) == null)
                {
                    NextCampMember();
                }
                returnCombatant = (ZombieCombatant)ZombieManager.GetInstance().partyManager.GetCombatantByNumber(activeCombatantantNr, true);
            }
            else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
            {
                if (ZombieManager.GetInstance().partyManager.GetGuardByNumber(activeCombatantantNr) == null)
                {
                    NextGuardMember();
                }
                returnCombatant = (ZombieCombatant)ZombieManager.GetInstance().partyManager.GetGuardByNumber(activeCombatantantNr);
            }
            else
            {
                if (ZombieManager.GetInstance().partyManager.GetPartyCombatantByNumber(activeCombatantantNr) == null)
                {
                    NextPartyMember();
                }
                returnCombatant = (ZombieCombatant)ZombieManager.GetInstance().partyManager.GetPartyCombatantByNumber(activeCombatantantNr);
            }

            // Every read also refreshes the skill point display with that combatant's free talent
            // points.
            SkillPointDisplay.UpdateDisplay(returnCombatant.mFreeTalentPoints);

            return returnCombatant;
        }
    }

    public void ShowStatistics()
    {
        ChangeState(BookStates.Statistics, true);
    }
}
