/*
 * Conditions expressed as bit flags, so a single value can hold several conditions at once; every
 * member is a distinct power of two from 1 up to 134217728, which is 2 to the 27th.
 */
using System;

[Flags]
public enum SDCondition
{
    /// <summary>
    /// The values double at each step, so a new condition needs the next free power of two,
    /// 268435456, to stay a separate bit.
    /// </summary>
    Location = 1,
    CombatantDead = 2,
    CombatantKnown = 4,
    PlayerKnows = 8,
    DungeonLevel = 16,
    CombatantInParty = 32,
    SpecialEncounter = 64,
    CheckLua = 128,
    CounterMinValue = 256,
    Never = 512,
    DeadBaddiesMinValue = 1024,
    CampGuardsMinValue = 2048,
    PreQuestResultTrue = 4096,
    PreQuestReasonMatch = 8192,
    PartySizeMinValue = 16384,
    AnyQuestResultTrue = 32768,
    AnyQuestReasonMatch = 65536,
    GameOver = 131072,
    HasPreQuest = 262144,
    InnerQuestCounterMinValue = 524288,
    CampMinResource = 1048576,
    MinDay = 2097152,
    AnyQuestExisted = 4194304,
    CheckGatheredRessource = 8388608,
    CheckGatheredItems = 16777216,
    IsGearSlotBlocked = 33554432,
    IsFightActive = 67108864,
    IsMobile = 134217728
}
