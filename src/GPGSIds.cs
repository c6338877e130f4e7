/// <summary>
/// Groups string constants that name leaderboard and achievement identifiers, one field per entry,
/// with field names that begin with leaderboard_ or achievement_ followed by the target. As consts,
/// their values are copied into each reader at compile time. Leaderboard and achievement entries
/// are mixed in no particular order, and the double underscore in
/// leaderboard_towards_terra_time__near and leaderboard_towards_terra_time__far is part of those
/// field names and must be written as shown.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_survive_planet = "LEADERBOARD_SURVIVE_PLANET_ID";
    public const string leaderboard_voyage_score = "LEADERBOARD_VOYAGE_SCORE_ID";
    public const string achievement_voyage_score_500000 = "ACHIEVEMENT_VOYAGE_SCORE_500000_ID";
    public const string leaderboard_towards_terra_time__near = "LEADERBOARD_TOWARDS_TERRA_TIME_NEAR_ID";
    public const string achievement_survive_score_500000 = "ACHIEVEMENT_SURVIVE_SCORE_500000_ID";
    public const string leaderboard_duel_pilot_rating = "LEADERBOARD_DUEL_PILOT_RATING_ID";
    public const string achievement_modify_ship_100_time = "ACHIEVEMENT_MODIFY_SHIP_100_TIME_ID";
    public const string leaderboard_survive_score = "LEADERBOARD_SURVIVE_SCORE_ID";
    public const string achievement_voyage_score_300000 = "ACHIEVEMENT_VOYAGE_SCORE_300000_ID";
    public const string achievement_hunt_25_big_warship = "ACHIEVEMENT_HUNT_25_BIG_WARSHIP_ID";
    public const string achievement_rescue_100_human = "ACHIEVEMENT_RESCUE_100_HUMAN_ID";
    public const string achievement_survive_score_1000000 = "ACHIEVEMENT_SURVIVE_SCORE_1000000_ID";
    public const string achievement_survive_15_planets = "ACHIEVEMENT_SURVIVE_15_PLANETS_ID";
    public const string achievement_survive_20_planet = "ACHIEVEMENT_SURVIVE_20_PLANET_ID";
    public const string leaderboard_towards_terra_time__far = "LEADERBOARD_TOWARDS_TERRA_TIME_FAR_ID";
    public const string achievement_survive_25_planets = "ACHIEVEMENT_SURVIVE_25_PLANETS_ID";
    public const string achievement_survive_score_2000000 = "ACHIEVEMENT_SURVIVE_SCORE_2000000_ID";
}
