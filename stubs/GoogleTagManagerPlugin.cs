// Stand-in for the Google Tag Manager plug-in: values are read from the game's default container, the
// JSON file copied beside the build; a key the container lacks reads 0 or "".
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GoogleTagManagerPlugin : MonoBehaviour
{
	const string DefaultContainer = "DefaultContainer.json";

	JsonElement m_container;

	JsonElement Container
	{
		get
		{
			if (m_container.ValueKind == JsonValueKind.Undefined)
				m_container = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, DefaultContainer))).RootElement;
			return m_container;
		}
	}

	public float GetFloat(string key)
	{
		return Container.TryGetProperty(key, out JsonElement value) ? value.GetSingle() : 0f;
	}

	public string GetString(string key)
	{
		return Container.TryGetProperty(key, out JsonElement value) ? value.GetString() : "";
	}
}
