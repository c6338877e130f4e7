/*
 * Serializable score records, plus a conversion that moves three score fields into their New
 * counterparts at a reduced scale and then clears the sources.
 */
using UnityEngine;

[System.Serializable]
public class RankingData
{
    public int Highscore;//スコア記録
    public float HighscoreYoyage;//スコア記録
    public int HighYoyageScore;//スコア記録
    public int SurvivePlanet;//スコア記録

    public int NewHighscore;
    /// <summary>
    /// These two times start at 999 rather than the float default of 0, and m_DuelRating below
    /// starts at 1500.
    /// </summary>
    public float NewTerraHighScoreTime = 999f;
    public float NewTerraLongHighScoreTime = 999f;
    public int NewHighscoreFottun;
    public int m_HighCockpitSurviveScore;
    public int NewHighYoyageScore;
    public int NewSurvivePlanet;
    public int NewSurvivePlanetFottun;

    public int m_WingmansScore;
    public int m_ZoneHighScore;
    public int m_DuelRating = 1500;

    /// <summary>
    /// スコアを再算出
    /// </summary>
    public void ConvertNewScore()
    {
        // Integer division truncates, so a Highscore of 1000 becomes 333. Only positive sources
        // overwrite, so a zero source leaves the existing New value in place.
        if (Highscore > 0)
        {
            NewHighscore = Highscore / 3;
        }
        if (HighYoyageScore > 0)
        {
            NewHighYoyageScore = HighYoyageScore / 3;
        }
        if (SurvivePlanet > 0)
        {
            NewSurvivePlanet = SurvivePlanet / 2;
        }


        // Clearing the sources means a second call leaves the New fields alone instead of dividing
        // them again.
        Highscore = 0;
        HighYoyageScore = 0;
        SurvivePlanet = 0;
    }
}
