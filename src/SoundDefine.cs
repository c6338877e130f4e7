/*
 * Builds resource paths for BGM and environment clips by joining a root folder from ResourcePath
 * with the enum value's name, and returns the player's list of selected BGM entries, filling in a
 * default set if it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サウンド関連の共通処理
/// </summary>
public static class SoundDefine
{
	/// <summary>
	///  BGMパスの取得、パスの生成
	/// </summary>
	/// <param name="_type"></param>
	/// <returns></returns>
	public static string GetBgmPath(BgmType _type)
	{
		string resFileRoot = ResourcePath.GetPath(ResourcePath.RESOURCE_TYPE.BgmClip);
		// For example, BgmType.InDock01 gives the BGM root followed by "InDock01".
		return resFileRoot + _type.ToString();
	}

	public static string GetEnvClipPath(EnvSoundType _type)
	{
		string resFileRoot = ResourcePath.GetPath(ResourcePath.RESOURCE_TYPE.EnvClip);
		return resFileRoot + _type.ToString();
	}

	public static List<int> GetSelectedBgms()
	{
		List<int> selectedMusicList = LocalDataMgr.I.m_GameData.m_SelectedMusicList;
		//ここで委譲する格納配列がなかったら初期化する
		if (selectedMusicList.Count <= 0)
		{
			// The values are added to the list held in game data, not to a copy, so the default
			// set of 2 through 14 stays there after this call.
			selectedMusicList.Add(2);
			selectedMusicList.Add(3);
			selectedMusicList.Add(4);
			selectedMusicList.Add(5);
			selectedMusicList.Add(6);
			selectedMusicList.Add(7);
			selectedMusicList.Add(8);
			selectedMusicList.Add(9);
			selectedMusicList.Add(10);
			selectedMusicList.Add(11);
			selectedMusicList.Add(12);
			selectedMusicList.Add(13);
			selectedMusicList.Add(14);
		}

		return selectedMusicList;
	}
}
