using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The central manager of a game level: it holds the sub-managers that the other scripts reach
/// through GetInstance() or through the "ManagerSama" object (the MonoBehaviour managers sit on its
/// child objects, the plain managers are fields). ZombieManager is its game-specific subclass.
/// With UseManagerConstructor set, the managers are not taken from the scene but built from the
/// "ManagerConstructor" asset, and their LoadAwake and LoadStart methods are called here in the
/// order Unity's Awake and Start would call them.
/// </summary>
public class ManagerSama : MonoBehaviour
{
    private static ManagerSama instance = null;

    public ZombieCamp partyManager;
    public AdventureManager adventureManager;
    public CombatManager combatManager;
    public BuffManager buffManager;
    public CharacterManager characterManager;
    public LootManager lootManager;
    public QuestManager questManager;
    public SimpleStoryManager storyManager;
    public GameManager gameManager;

    /// <summary>
    /// Set once the managers were built from the ManagerConstructor, so a later OnEnable does not
    /// build them twice.
    /// </summary>
    private bool constructed = false;

    public static ManagerSama GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<ManagerSama>();
        }
        return instance;
    }

    /// <summary>
    /// Registers this manager and fills every manager that is still missing: the plain ones are
    /// created, the MonoBehaviour ones are looked up on the child objects.
    /// </summary>
    protected void ManagerStart()
    {
        instance = this;

        if (partyManager == null) partyManager = new ZombieCamp();
        if (adventureManager == null) adventureManager = new AdventureManager();
        if (lootManager == null) lootManager = new LootManager();
        if (questManager == null) questManager = new QuestManager();
        if (storyManager == null) storyManager = new SimpleStoryManager();
        adventureManager.manager = this;

        if (combatManager == null) combatManager = GetComponentInChildren<CombatManager>();
        if (combatManager != null && combatManager.manager == null) combatManager.manager = this; // the scene's reference to its parent
        if (buffManager == null) buffManager = GetComponentInChildren<BuffManager>();
        if (characterManager == null) characterManager = GetComponentInChildren<CharacterManager>();
        if (gameManager == null) gameManager = GetComponentInChildren<GameManager>();
    }

    /// <summary>
    /// The game's own start once all managers are awake; ZombieManager overrides it.
    /// </summary>
    public virtual void CoreStart()
    {
        TitleManager.CheckTitleError(this);
    }

    protected void OnEnable()
    {
        ZombieManager zm = this as ZombieManager;
        if (constructed || zm == null || !zm.UseManagerConstructor)
        {
            return;
        }
        constructed = true;

        GameManagerConstructor constructor = Resources.Load<GameManagerConstructor>("ManagerConstructor");

        // Awake: the manager objects become children of this one (their own Awake runs when they
        // are instantiated), then the managers this object holds itself.
        foreach (GameObject prefab in constructor.GetManagerPrefabs())
        {
            GameObject go = (GameObject)Instantiate(prefab);
            go.name = prefab.name;
            go.transform.parent = transform;
        }

        partyManager = new ZombieCamp();
        if (constructor.PartyMan != null)
        {
            partyManager.shopTiers = constructor.PartyMan.shopTiers;
            partyManager.traderInv = constructor.PartyMan.traderInv;
        }
        zm.campDungeonPrefab = constructor.CampDungeon;
        zm.campDefensePrefab = constructor.CampDefense;
        zm.tradeList = new List<CampEvent>(constructor.TradeList);
        zm.ZTutorial = constructor.Tutorial;
        // the scene's references of the tutorial's steps to this manager
        foreach (DungeonStarter starter in constructor.Tutorial.GetComponentsInChildren<DungeonStarter>(true)) starter.manager = this;
        foreach (Tutorial_NurseHP nurse in constructor.Tutorial.GetComponentsInChildren<Tutorial_NurseHP>(true)) nurse.manager = this;

        LuaManager.GetInstance();
        zm.ZombieManagerLoadAwake();
        StartCoroutine(LoadStart());
    }

    /// <summary>
    /// Start, a frame later as Unity's Start comes after the Awake of every object in the level:
    /// every manager in the order of the objects, this object last.
    /// </summary>
    private IEnumerator LoadStart()
    {
        yield return null;
        foreach (QuestManager1 q in GetComponentsInChildren<QuestManager1>())
        {
            q.QuestManagerLoadStart();
        }
        if (buffManager != null)
        {
            buffManager.BuffManagerLoadStart();
        }
        if (gameManager != null)
        {
            gameManager.GameManagerLoadStart();
        }
        CoreStart();
    }
}
