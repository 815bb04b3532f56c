using UnityEngine;

public enum Parameter {
    Survived_days = 1, // survived days
    Survived_waves, // survived waves
    Lost_Survivors, // non-playable party members
    EarnedMedals, // medals gainend
    Camp_Survivors, // survivors still in camp
    Completed_Quests, // quests note completed
    StartedConversations, // convos started
    SuccessfulEvents, // events ended successfully
    FailedEvents, // events failed

    // kills
    Kill_Punk = 98, // all punks
    Kill_Human,
    Kill = 100, // all enemies
    Kill_Zombie=101, // all zombies
    Kill_Wueter,
    Kill_Redneck,
    Kill_Passant,
    Kill_Cheerleader,
    Kill_ZombieSpecial,
    Kill_Prisoner,
    Kill_Nurse,
    Kill_ZombiePunk,
    Kill_Cowboy,
    Kill_ZombiePolice,
    Kill_Suit,
    Kill_ZombieSoldier,
    Kill_Soldier,
    Kill_Scavanger,
    Kill_ZombieScavanger,
    Kill_Scientist,
    Kill_Civil,
    Kill_ZombieCivil,
    Kill_Wolf,
    Kill_Schaeferhund,
    Kill_Patient,


    // weapons used
    Weapon_Melee  =200,
    Weapon_Pistol,
    Weapon_Shotgun,
    Weapon_MashineGun,
  
    //loot
    Loot_Food = 300,
    Loot_Materials,
    Loot_Tools,
    OpenedChests,
    OpenedCars=305,
    FoundSpecials, // for Junk Tinkerer

    // ressource ammount
    Food = 400,
    Mat,
    Utensil,
    
    // ressources used 
    Used_Food,
    Used_Mats,
    Used_Utensil,

    Hunted_Food, // Food gained through hunting
    Crafted_Items, // Item crafted in cookpot
    PurchasedItems, // Items bought from traders
    
    // camp events
    CampEvent_Dummy = 420, // dummy event triggered
    CampEvent_Done, // camp event "successfully" answered 
    CampEvent_Trained, // camp event "successfully" answered 
    CampEvent_Help_Poor, // camp event "successfully" answered 
    CampEvent_Dismiss_Poor, // camp event "successfully" answered 
    CampEvent_Trade, // camp event "successfully" answered 

    // levels visited
    VisitedLevels = 500,
    VisitedLevels_Landstrasse_day,
    VisitedLevels_Landstrasse_night,
    VisitedLevels_Wald_day,
    VisitedLevels_Wald_Night,
    VisitedLevels_City_Day,
    VisitedLevels_City_Night,
    VisitedLevels_Wueste_Day,
    VisitedLevels_Wueste_Night,

    // achievements
    RefuseWomen=600,
    RescuedCivilians = 610,
    test_stat = 666,
}
