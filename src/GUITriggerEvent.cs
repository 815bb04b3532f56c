/*
 * Each time its object is enabled, sets the one navigation flag on the assigned GUIHandler that
 * matches the goTo field.
 */
using UnityEngine;

public class GUITriggerEvent : MonoBehaviour {

    public enum GoTo
    {
        mainMenu,
        prefight,
        postfight,
        tavern,
        adventure,
        quests,
        talents,
        exploreAngel,
        exploreMerchant,
        exploreChest,
        inventory
    }

    public GUIHandler handler;

    public GoTo goTo;

    void OnEnable()
    {
        // Flags are only set to true here, never cleared, and every enable sets the flag again; an
        // unassigned handler throws NullReferenceException.
        switch (goTo)
        {
            case GoTo.prefight:
                handler.mGoToPrefight = true;
                break;
            case GoTo.postfight:
                handler.mGoToPostfight = true;
                break;
            case GoTo.tavern:
                handler.mGoToTavern = true;
                break;
            case GoTo.adventure:
                handler.mGoToAdventure = true;
                break;
            case GoTo.quests:
                handler.mGoToQuest = true;
                break;
            case GoTo.talents:
                handler.mGoToTalents = true;
                break;
            case GoTo.exploreAngel:
                handler.mGoToExploreAngel = true;
                break;
            case GoTo.exploreMerchant:
                handler.mGoToExploreMerchant = true;
                break;
            case GoTo.exploreChest:
                handler.mGoToExploreChest = true;
                break;
            case GoTo.inventory:
                handler.mGoToInventory = true;
                break;
            default:
                // mainMenu has no case of its own and lands here, as does any value outside the
                // listed cases.
                handler.mGoToMainMenu = true;
                break;
        }
    }
}
