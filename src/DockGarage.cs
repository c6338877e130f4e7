/*
 * Shows a dock bay that sells a rental ship, either one fixed ship type or a display that cycles
 * every half second through all unlocked types. SetGarage builds the ship sprites from the weapon
 * grid in CommonDefine, sets the price and shows the bay; DeleteGarage hides it again. Touching
 * the bay's collider buys the ship when cash allows: it charges the price, sets the remaining
 * count and chooses the ship type, including a rare pick of a locked type in random mode. It then
 * stores the choice in GameArchive and asks DockFlow to refresh, which hides the bays and shows
 * the bought ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//ドックガレージのスクリプト
public class DockGarage : MonoBehaviour
{
	[SerializeField] private	Transform				m_ShipsParent;
	[SerializeField] private	GameObject				m_TextObj;
	[SerializeField] private	Collider2D				m_Coll;
	[SerializeField] private	TextMesh				m_ValueText;
	public						Sprite					m_ShipsBody;
	[SerializeField]	private Transform				m_PlayerWeaponParent;
	[SerializeField]			private Text			m_ShipNameText;
	/// <summary>
	/// In random mode, index 0 holds the type cast from 0 and indexes 1..m_UnlockLv hold the
	/// unlocked types; in fixed mode there is a single entry.
	/// </summary>
	private						GameObject[]			ShipObjArray;
	/// <summary>
	/// Index of the ship currently shown by the cycle; it stays within 1..ShipObjArray.Length-1.
	/// </summary>
	private						int						m_VisibleCount;
	private						int						m_UnlockLv;
	private						int						m_Cost;
	/// <summary>
	/// When true, every type is cycled and a purchase draws a random type; when false, the bay
	/// sells m_ThisShipNo.
	/// </summary>
	private						bool					m_IsRandom		= false;
	private						int						m_ThisShipNo	= 1;
	private						Coroutine				m_visibleCycle;
	/// <summary>
	/// Holds every renderer made by GenerateShipObj, so ChangeShipColor can recolour them;
	/// SetGarage clears it along with the old ships.
	/// </summary>
	List<SpriteRenderer>	m_ShipSpriteList = new List<SpriteRenderer>();

	/// <summary>
	/// 指定しなかった場合、ランダムでガレージを生成
	/// </summary>
	/// <param name="_shipNo"></param>
	public void SetGarage(int _shipNo = 0)
	{
		//シップの親を削除
		// The list holds only these ships' renderers, so it empties with them.
		m_ShipSpriteList.Clear();
		// Destroy runs at the end of the frame, so the old ships still exist briefly while the new
		// ones are added.
		foreach (Transform tr in m_ShipsParent)
		{
			Destroy(tr.gameObject);
		}

		//現在のシップ点滅コルーチンを停止する
		if (m_visibleCycle != null) StopCoroutine(m_visibleCycle);

		// Random only when no ship is named, so a later fixed call shows its own ship.
		m_IsRandom = _shipNo == 0;

		//解放レベルを参照する
		m_UnlockLv = LocalDataMgr.I.m_GameData.m_ShipUnlockLv;
		// With nothing unlocked the bay is hidden and no ship or price is set.
		if (m_UnlockLv <= 0)
		{
			DeleteGarage();
			return;
		}
		else
		{
			//上限値を宇宙一に縛る
			m_UnlockLv = Mathf.Clamp(m_UnlockLv, 1, System.Enum.GetValues(typeof(SHIP_TYPE)).Length - 1);
		}

		//ランダムガバの場合は配列を上限+1
		if (m_IsRandom)
		{
			// The unlock level is capped at the enum count minus one, so every index cast to
			// SHIP_TYPE stays inside the enum.
			ShipObjArray = new GameObject[m_UnlockLv + 1];
		}
		//この機体に固定されている場合は彼の配列
		else
		{
			ShipObjArray = new GameObject[1];
		}

		//ランダムで色々出し続けるか、指定の機体をアンロック状態からスポーンさせる
		if (m_IsRandom)
		{
			//オブジェクトを生成する、Enum型の番号で、かつ自分のシップ番号と一致しない場合
			for (int i = 0; i <= m_UnlockLv; i++)
			{
				// Every random-mode ship starts hidden and the cycle reveals them. Price is the
				// raw unlock level times 50, kept within 100..800: level 1 costs 100, level 5
				// costs 250 and level 20 costs 800.
				GameObject tempObj = GenerateShipObj((SHIP_TYPE)i);
				tempObj.transform.SetParent(m_ShipsParent);
				tempObj.transform.localPosition = Vector2.zero;
				ShipObjArray[i] = tempObj;
				tempObj.SetActive(false);
			}

			//値段を解放レベルに合わせる
			m_Cost = LocalDataMgr.I.m_GameData.m_ShipUnlockLv * 50;

			//値段を越上げ下げ
			m_Cost = Mathf.Clamp(m_Cost, 100, 800);

			//値段テキストを更新する
			m_ValueText.text = m_Cost.ToString();
		}
		else
		{
			//この機体に固定された場合
			m_ThisShipNo = _shipNo;
			// A fixed ship stays visible, and its price comes from CommonDefine rather than the
			// unlock level.
			GameObject tempObj = GenerateShipObj((SHIP_TYPE)m_ThisShipNo);
			tempObj.transform.SetParent(m_ShipsParent);
			tempObj.transform.localPosition = Vector2.zero;
			ShipObjArray[0] = tempObj;

			//値段を定数定義から取得
			m_Cost = CommonDefine.GetShipValue((SHIP_TYPE)m_ThisShipNo);

			//値段テキストを更新する
			m_ValueText.text = m_Cost.ToString();
		}

		//表示
		m_TextObj.SetActive(true);
		m_ShipsParent.gameObject.SetActive(true);
		//当たり判定
		m_Coll.enabled = true;

		if (m_IsRandom)
		{
			//シップ点滅コルーチン
			m_VisibleCount = 1;
			// Starts at 1 so the first step hides index 1 and shows index 2. With unlock level 3
			// (length 4) the order is 2, 3, 1, 2, ...
			m_visibleCycle = StartCoroutine(VisibleCyCle());
		}
	}

	/// <summary>
	/// ガレージと、シップの削除
	/// </summary>
	public void DeleteGarage()
	{
		//表示
		m_ShipsParent.gameObject.SetActive(false);
		m_TextObj.SetActive(false);
		//当たり判定
		m_Coll.enabled = false;
	}

	/// <summary>
	/// 0.5秒おきに参照するシップアレイを交替して、万華鏡のように見せる
	/// </summary>
	private IEnumerator VisibleCyCle()
	{
		// The loop ends once the parent Transform is destroyed; SetGarage also stops it before
		// rebuilding.
		while (m_ShipsParent)
		{
			yield return new WaitForSeconds(0.5f);

			//前の値を非表示にする
			ShipObjArray[m_VisibleCount].SetActive(false);

			m_VisibleCount++;
			// Wraps back to 1, never to 0, so the entry at index 0 is never shown.
			if (m_VisibleCount >= ShipObjArray.Length)
			{
				m_VisibleCount = 1;
			}

			//新たに表示する
			ShipObjArray[m_VisibleCount].SetActive(true);
		}
	}

	/// <summary>
	/// シップのガレージを生成する
	/// </summary>
	/// <returns></returns>
	private GameObject GenerateShipObj(SHIP_TYPE _type)
	{
		//Enum番号から武装アレイ①を受け取る
		int[,] armArray = CommonDefine.GetWeaponArray(_type);

		//大きさを取得
		//グローバル変数に代入する、マージン調整にも使用する
		int mergin = armArray.GetLength(0) / 2;
		// The hull sits in the centre cell (mergin, mergin); any other non-zero cell is a weapon
		// sprite whose type is the cell value.
		int weaponH = armArray.GetLength(0);
		int weaponW = armArray.GetLength(1);

		//配列に基づいて船を実態化する
		//現在統一された配色を取得
		Color color = Color.white;
		//パレット選択中の場合
		if (GameArchive.I.CurrentSelectPalatte != -1)
		{
			PaletteData p = GameArchive.I.m_PaletteArray[GameArchive.I.CurrentSelectPalatte];
			color = p.m_PlayerColor;
		}
		else
		{
			//現在のパレット色を取得
			color = GameArchive.I.m_PaletteArray[LocalDataMgr.I.m_GameData.m_CurrentPaletteNo].m_PlayerColor;
		}

		GameObject InstancedPlayer = new GameObject();
		for (int h = 0; h < weaponH; h++)
		{
			for (int w = 0; w < weaponW; w++)
			{
				//0は空白地帯固定
				if (armArray[h, w] == 0) continue;

				//なんか反転してるのでちゃんと変数に格納しておく
				int shipW = w;
				int shipH = h;

				//武装や船体を生成する：
				GameObject instanced = new GameObject();

				instanced.transform.SetParent(InstancedPlayer.transform);
				// Every piece gets the colour of the palette being previewed, or of the current
				// palette, and is drawn on the "Player" sorting layer.
				SpriteRenderer spriteR = instanced.AddComponent<SpriteRenderer>();
				//武装の場合は武装配列に格納されてる数を参照する
				if (h == mergin && w == mergin)
				{
					//船体
					spriteR.sprite = m_ShipsBody;
				}
				else
				{
					//ウェポン
					spriteR.sprite = CommonDefine.LoadWeaponSprite((WEAPON_TYPE)armArray[h, w]);
				}
				//カレント色を反映
				spriteR.color = color;
				m_ShipSpriteList.Add(spriteR);
				spriteR.sortingLayerName = "Player";
				// Both axes are offset by half the row count. In a 5x5 grid, cell h=0, w=4 lands
				// at (2, -2) and the centre lands at (0, 0).
				instanced.transform.localPosition = new Vector2(shipW - (armArray.GetLength(0) / 2), shipH - (armArray.GetLength(0) / 2));
			}
		}

		return InstancedPlayer;
	}

	/// <summary>
	/// プレイヤーが触れた場合
	/// </summary>
	private void OnTriggerEnter2D(Collider2D _coll)
	{
		//お金が足りない場合
		if (LocalDataMgr.I.m_GameData.m_Cash < m_Cost)
		{
			//SEだけ鳴らして帰る
			SoundMgr.I.PlaySe(SeType.Button_NoAct);
			return;
		}

		//SEと演出
		SoundMgr.I.PlaySe(SeType.BuyUpgrade);

		//残機情報を作る
		int remain = 1;
		//リセット不可ではない船の場合
		if (m_IsRandom == false)
		{
			// A fixed ship gives a count of 2, or 3 with a 5% chance; a random-mode ship always
			// gives 1.
			if (Random.Range(0.0f, 100.0f) < 5)
			{
				SoundMgr.I.PlaySe(SeType.Rescue);
				UiMainPlayerLog.I.SetLog("+1 SHIP BONUS!", 3.0f);
				remain = 3;
			}
			else
			{
				remain = 2;
			}
		}
		//レンタル船
		LocalDataMgr.I.m_GameData.m_RentalShipRemain = remain;

		//現金を減らす
		GameArchive.I.GetLostCash(-m_Cost);

		//現金の表示を更新する
		DockFlow.I.UpdateCashText();

		//シップを数値化する
		int shipNum = m_ThisShipNo;
		// The integer range's upper bound is excluded, so the pick is 1..m_UnlockLv.
		if (m_IsRandom)
		{
			//正常に機体コードを返すように、現在の解放レベルから数字を抜く
			shipNum = Random.Range(1, m_UnlockLv + 1);
		}

		//期間限定でロックされたシップを出す
		int max = System.Enum.GetValues(typeof(SHIP_TYPE)).Length - 1;
		// When some types are still locked, there is a RATE_GET_NO_UNLOCK_SHIP percent chance to
		// pick from m_UnlockLv+1..max instead.
		if (m_IsRandom && m_UnlockLv < max && Random.Range(0.0f, 100.0f) <= CommonDefine.RATE_GET_NO_UNLOCK_SHIP)
		{
			SoundMgr.I.PlaySe(SeType.Rescue);
			//専用文章を生成
			shipNum = Random.Range(m_UnlockLv + 1, max + 1);
			if (GameArchive.I.RegionIsJapan())
			{
				UiMainPlayerLog.I.SetLog("ロックされたレア戦闘艇を獲得！", 3.0f);
			}
			else
			{
				UiMainPlayerLog.I.SetLog("Got the Rare Ship locked!!", 3.0f);
			}
		}

		//現在の構造船をアーカイブに登録する
		GameArchive.I.SetShipType((SHIP_TYPE)shipNum);

		//ドック・シップを更新する
		DockFlow.I.UpdateRandomShip();

		//船名テキストを更新する
		DockFlow.I.UpdateShipName();
	}

	//船の色をパレット選択中時の色に変更する
	public void ChangeShipColor()
	{
		//非常に大切な出力なのでカウンターチェックを設定する
		if (this.m_ShipSpriteList.Count > 0)
		{
			//現在の色に変更する
			Color color = Color.white;
			//パレット選択中の場合
			if (GameArchive.I.CurrentSelectPalatte != -1)
			{
				// Colours are worked out the same way as in GenerateShipObj, so a preview shows on
				// the ships as well.
				PaletteData p = GameArchive.I.m_PaletteArray[GameArchive.I.CurrentSelectPalatte];
				color = p.m_PlayerColor;
			}
			else
			{
				//現在のパレット色を取得
				color = GameArchive.I.m_PaletteArray[LocalDataMgr.I.m_GameData.m_CurrentPaletteNo].m_PlayerColor;
			}
			for (int i = 0; i < m_ShipSpriteList.Count; i++)
			{
				m_ShipSpriteList[i].color = color;
			}
		}
	}

	/// <summary>
	/// 外部のスクリプトから、SHIP_TYPEのEnumを利用してシップを生成する
	/// </summary>
	public void SetShipTypeForPlayerShip(SHIP_TYPE _type)
	{
		// The renderers also go into m_ShipSpriteList, so palette changes recolour this ship too;
		// rotation and position are zeroed under the player-ship parent.
		GameObject InstancedPlayer = GenerateShipObj(_type);
		//プレイヤーシップの場所に設定
		InstancedPlayer.transform.SetParent(m_PlayerWeaponParent);
		//回転初期化
		InstancedPlayer.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		//今回だけドックで表示するため
		InstancedPlayer.transform.localPosition = Vector2.zero;
	}
}
