public enum ExchangeType
{
    Materials,
    Tools,
    Food,
    Weapon, // Shopping allowed only!
    Clothes, // Shopping allowed only!
    ExperienceLevel, // Shopping allowed only!
    TalentPoints, // Shopping allowed only!

    Health, // Hospital only!
    Ammo,
    Consumable, // Eg. Throwing knives, Molotov
    Syringe,
    GeneralItem // Eg.:Chant Benefit, Max Health
}
