using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

// =============================
// ローカルファイルへのデータ保存
// =============================
/// <summary>
/// One file per name under Application.persistentDataPath. The data goes in as JSON of its public
/// fields; with isCrypt the JSON is AES-encrypted with the key and IV held here, which is the save
/// format. A file that cannot be read, decrypted or parsed loads as a new T, never null.
/// </summary>
public static class LocalSaveData
{
	// AES-256: a 32-byte key and a 16-byte IV.
	private static readonly byte[] CRYPT_KEY = Encoding.ASCII.GetBytes("q7Vd2LmX9pRt4Kw8Zb3Nc6Hf1Js5Ge0A");
	private static readonly byte[] CRYPT_IV = Encoding.ASCII.GetBytes("Tx4Qm8Ld2Rv6Wk9P");

	private static readonly JsonSerializerOptions JSON_OPTIONS = new JsonSerializerOptions { IncludeFields = true };

	public static void SaveLocalData<T>(T _data, bool _isCrypt, string _fileName)
	{
		byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(_data, JSON_OPTIONS);
		if (_isCrypt)
		{
			using (Aes aes = CreateAes())
			{
				bytes = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
			}
		}

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(GetPath(_fileName), bytes);
	}

	public static T LoadLocalData<T>(bool _isCrypt, string _fileName) where T : new()
	{
		try
		{
			byte[] bytes = File.ReadAllBytes(GetPath(_fileName));
			if (_isCrypt)
			{
				using (Aes aes = CreateAes())
				{
					bytes = aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length);
				}
			}

			T data = JsonSerializer.Deserialize<T>(bytes, JSON_OPTIONS);
			// A file holding "null" also falls back to a new instance.
			if (data == null)
			{
				return new T();
			}
			return data;
		}
		catch (System.Exception e)
		{
			// LocalDataMgr uses the result at once, so a broken file must not throw out of here.
			Debug.LogError("データを読み込めません。初期値を使用します:" + _fileName + " " + e.Message);
			return new T();
		}
	}

	public static bool IsExistFile(string _fileName)
	{
		return File.Exists(GetPath(_fileName));
	}

	public static void DeleteLocalData(string _fileName)
	{
		File.Delete(GetPath(_fileName));
	}

	private static string GetPath(string _fileName)
	{
		return Path.Combine(Application.persistentDataPath, _fileName);
	}

	private static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = CRYPT_KEY;
		aes.IV = CRYPT_IV;
		return aes;
	}
}
