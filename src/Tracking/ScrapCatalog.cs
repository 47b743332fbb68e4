/*
 * Holds a fixed set of vanilla scrap asset names. The set answers whether an item is vanilla, how
 * many vanilla types exist, and whether a collection contains every type. Name matching is
 * ordinal, so the case of each name must match exactly.
 */
namespace LethalLegends.Tracking;
using System;
using System.Collections.Generic;
internal static class ScrapCatalog
{
    /// <summary>
    /// These are item asset names rather than display names, and "Cog1" or "EnginePart1" must match
    /// with their exact spelling and case.
    /// </summary>
    private static readonly HashSet<string> VanillaScrap = new(StringComparer.Ordinal)
    {
        "7Ball", "Airhorn", "BabyKiwiEgg", "Bell", "BigBolt", "BottleBin", "Brush", "Candy",
        "CashRegister", "ChemicalJug", "Clock", "ClownHorn", "Cog1", "ComedyMask", "ControlPad",
        "Dentures", "DiyFlashbang", "DustPan", "EasterEgg", "EggBeater", "EnginePart1", "FancyCup",
        "FancyLamp", "FancyPainting", "FishTestProp", "FlashLaserPointer", "Flask", "GarbageLid",
        "GiftBox", "GoldBar", "Hairdryer", "Knife", "LungApparatus", "MagnifyingGlass", "MetalSheet",
        "MoldPan", "Mug", "PerfumeBottle", "Phone", "PickleJar", "PillBottle", "PlasticCup",
        "RedLocustHive", "Remote", "Ring", "RobotToy", "RubberDuck", "SeveredBone", "SeveredBoneRib",
        "SeveredEar", "SeveredFoot", "SeveredHand", "SeveredHeart", "SeveredThigh", "SeveredTongue",
        "Shotgun", "SoccerBall", "SodaCanRed", "SteeringWheel", "StopSign", "TeaKettle",
        "ToiletPaperRolls", "Toothpaste", "ToyCube", "ToyTrain", "TragedyMask", "WhoopieCushion",
        "YieldSign", "Zeddog"
    };

    public static int TotalCount => VanillaScrap.Count;
    public static bool IsVanilla(string assetName) => VanillaScrap.Contains(assetName);
    /// <summary>
    /// Checked from the catalog side, so the collection may hold extra names and still count as
    /// complete.
    /// </summary>
    public static bool ContainsAll(HashSet<string> collection) => VanillaScrap.IsSubsetOf(collection);
}
