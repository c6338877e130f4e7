/// <summary>
/// Values index RankingUtility's achievement key arrays, so the order must match them.
/// </summary>
public enum ACHIEVEMENT
{
    SurvivePlanet15,
    SurvivePlanet20,
    SurvivePlanet25,
    SurvivePlanet30,
    SurviveScore500000,
    SurviveScore1000000,
    SurviveScore2000000,
    SurviveScore5000000,
    SurviveScore10000000,
    VoyageScore300000,
    VoyageScore500000,
    VoyageScore1000000,
    SaveTerraNear,
    SaveTerraFar,
    CockPitScore5000000,
    Rescue100Human,
    Hunt25BigWarship,
    ModifyWeapon100time,
}
