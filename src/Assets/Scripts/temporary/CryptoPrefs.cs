/*
 * Each value is saved as invariant text, with the key and the value each turned into UTF-8 Base64
 * before PlayerPrefs.SetString; Load reverses this only for the value. Getters return the default
 * when the key is absent, its stored text is not valid Base64, or parsing fails.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's save store, over PlayerPrefs. Keys and values are kept Base64-encoded (values as invariant text),
/// so the saved prefs do not show the player's coins and levels in plain text.
/// </summary>
public static class CryptoPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		int value;
		string text = Load(key);
		return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value;
		string text = Load(key);
		return text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		string text = Load(key);
		return text != null ? text : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Store(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetFloat(string key, float value)
	{
		// "R" formats the float so it parses back to the same value.
		Store(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void SetString(string key, string value)
	{
		// Null is stored as empty text, so GetString then returns "" rather than the default.
		Store(key, value ?? string.Empty);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(Encode(key));
	}

	public static void DeleteAll()
	{
		// Clears every PlayerPrefs key, not only the ones written through this class.
		PlayerPrefs.DeleteAll();
	}

	private static void Store(string key, string value)
	{
		PlayerPrefs.SetString(Encode(key), Encode(value));
	}

	private static string Load(string key)
	{
		string hiddenKey = Encode(key);
		if (!PlayerPrefs.HasKey(hiddenKey))
		{
			return null;
		}

		try
		{
			// Invalid Base64 throws FormatException, which becomes null and so the caller's
			// default.
			return Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(hiddenKey, string.Empty)));
		}
		catch (FormatException)
		{
			return null;
		}
	}

	private static string Encode(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}
}
