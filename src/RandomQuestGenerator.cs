/// <summary>
/// Builds the quests that the story hands out on some days: craft armor or a weapon of a level,
/// sell items, kill zombies or punks. Each is an auto quest given by a survivor with a time limit.
/// </summary>
public static class RandomQuestGenerator
{
    /// <summary>
    /// Days an auto quest may take.
    /// </summary>
    private const int days = 5;

    /// <summary>
    /// Shared base of every auto quest. The identifier appends the current day to the kind, so on
    /// day 12 a SellItem quest gets "AutoQuest_SellItem_12", and two quests of one kind made on the
    /// same day share an identifier. Title and text use the kind without the day.
    /// </summary>
    private static Quest CreateQuest(string kind, string giver, int xp)
    {
        Quest q = new Quest();
        q.identifier = "AutoQuest_" + kind + "_" + ZombieManager.GetInstance().Day;
        q.title = "AutoQuest_" + kind;
        q.text = "AutoQuest_" + kind + "_desc";
        q.questGiver = giver;
        q.autoQuest = true;
        q.xpReward = xp;
        // Every auto quest gets the same limit, days (5).
        q.time = days;
        return q;
    }

    private static Quest CreateCraftingQuest(string kind, GuiList.ItemType type, int level, int xp, string giver)
    {
        Quest q = CreateQuest(kind, giver, xp);
        q.craftingQuest = true;
        q.craftItem.type = type;
        q.craftItem.level = level;
        // The level, as text, is the quest's only keyword.
        q.keywords = new string[] { level.ToString() };
        // One trigger completes the quest when an item of this type and level is crafted; the
        // other four trigger arguments are "[all]".
        q.questTrigger = new SDQuestTrigger[]
        {
            new SDQuestTrigger(SDQuestTrigger.TriggerEvent.ItemCrafted,
                new string[] { type.ToString(), level.ToString(), "[all]", "[all]", "[all]", "[all]" }, false, null,
                new Reaction[] { new Reaction(Reaction.Type.CompleteMyself) })
        };
        return q;
    }

    public static Quest CreateArmorCraftingQuest(int level, int xp, string giver)
    {
        return CreateCraftingQuest("ArmorCrafting", GuiList.ItemType.chest, level, xp, giver);
    }

    public static Quest CreateWeaponCraftingQuest(int level, int xp, string giver)
    {
        return CreateCraftingQuest("WeaponCrafting", GuiList.ItemType.weapon, level, xp, giver);
    }

    public static Quest CreateSellItemQuest(int amount, string giver)
    {
        // XP is 10 per item to sell: amount 3 gives 30 XP.
        Quest q = CreateQuest("SellItem", giver, 10 * amount);
        q.counterTarget = amount;
        q.keywords = new string[] { amount.ToString() };
        // Each sale of any item raises both the counter and the shown counter by 1.
        q.questTrigger = new SDQuestTrigger[]
        {
            new SDQuestTrigger(SDQuestTrigger.TriggerEvent.ItemSold,
                new string[] { "[all]", "[all]", "[all]", "[all]", "[all]", "[all]" }, true, null,
                new Reaction[] { new Reaction(Reaction.Type.ChangeCounter, new string[] { "1" }), new Reaction(Reaction.Type.ChangeVisualCounter, new string[] { "1" }) })
        };
        // The quest is met once counterValue reaches amount, through the CounterMinValue case of
        // QuestCondition.Check.
        q.condsToCheck = new QuestCondition[]
        {
            new QuestCondition { condition = SDCondition.CounterMinValue, args = new string[] { amount.ToString() } }
        };
        return q;
    }

    private static Quest CreateKillQuest(string kind, Parameter stat, int amount, string giver)
    {
        Quest q = CreateQuest(kind, giver, 10 * amount);
        q.keywords = new string[] { amount.ToString() };
        // Kill quests carry no trigger, only a Statistic of stat and amount in statsToCheck. XP is
        // 10 per kill, so amount 2 gives 20.
        q.statsToCheck = new Statistic[] { new Statistic(stat, amount) };
        return q;
    }

    public static Quest CreateKillZombieQuest(int amount, string giver)
    {
        return CreateKillQuest("KillZombie", Parameter.Kill_Zombie, amount, giver);
    }

    public static Quest CreateKillPunksQuest(int amount, string giver)
    {
        return CreateKillQuest("KillPunks", Parameter.Kill_Punk, amount, giver);
    }
}
