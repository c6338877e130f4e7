using UnityEngine;

// プレイヤーが共同で使う変数データたち
[System.Serializable]
public class CoopStageData
{
    // 星システムNo
    public int StarSystemNo;

    // 現在のStageNo
    public int StageNo;

    // 前回のステージまでのスコア
    public int PreScore;

    // ステージのスコア
    public int StageScore;

    // ステージオブジェクトNo
    public int StageObjNo;

    // 敵次配列位置
    public int[] EnemyNextIndexArray = new int[0];
}
