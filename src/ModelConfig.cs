/*
 * Keeps a fixed table of two model entries, "fenrefen" and "fenrefen_m", recording whether each is
 * an animal and which animations it uses. Dic builds the shared dictionary on its first call. Lis
 * and Tem call Dic first, then filter by a colon-terminated prefix or look up a colon-joined key.
 */
using System;
using System.Collections.Generic;

public class ModelConfig
{
	public string key;
	public bool isAnimal;
	public string idleAnimation;
	public string defaultAnimation;
	/// <summary>
	/// Animation names are stored as one '#'-separated string; both entries list the same ten names
	/// here and in clickAnimationNames.
	/// </summary>
	public string normalAnimationNames;
	public string clickAnimationNames;
	public string EateffectAnimation;

	/// <summary>
	/// Lis("fenrefen") builds "fenrefen:", so it returns the "fenrefen" entry but not "fenrefen_m",
	/// whose key plus ':' is "fenrefen_m:". Called with no arguments, it returns both entries.
	/// </summary>
	public static List<ModelConfig> Lis(params object[] keys)
	{
		ModelConfig.Dic();
		string prefix = "";
		foreach (object key in keys)
		{
			prefix = prefix + key.ToString() + ":";
		}
		List<ModelConfig> list = new List<ModelConfig>();
		foreach (KeyValuePair<string, ModelConfig> keyValuePair in ModelConfig.msData)
		{
			if ((keyValuePair.Key + ":").StartsWith(prefix))
			{
				list.Add(keyValuePair.Value);
			}
		}
		return list;
	}

	public static Dictionary<string, ModelConfig> Dic()
	{
		if (!ModelConfig.msIsInit)
		{
			// Set before the two Add calls, which would throw on a repeated key if the fill ever
			// ran a second time.
			ModelConfig.msIsInit = true;
			ModelConfig modelConfig = new ModelConfig();
			modelConfig.key = "fenrefen";
			modelConfig.isAnimal = false;
			modelConfig.idleAnimation = "aniIdle";
			modelConfig.defaultAnimation = "aniIdle";
			modelConfig.normalAnimationNames = "aniWait#aniClick#aniSmile#aniNod#aniFunnyface002#aniFunnyface005#aniHair#aniLookup#aniSalute#aniWow";
			modelConfig.clickAnimationNames = "aniWait#aniClick#aniSmile#aniNod#aniFunnyface002#aniFunnyface005#aniHair#aniLookup#aniSalute#aniWow";
			modelConfig.EateffectAnimation = "";
			ModelConfig.msData.Add(modelConfig.key, modelConfig);
			modelConfig = new ModelConfig();
			modelConfig.key = "fenrefen_m";
			modelConfig.isAnimal = false;
			modelConfig.idleAnimation = "aniIdle";
			modelConfig.defaultAnimation = "aniIdle";
			modelConfig.normalAnimationNames = "aniWait#aniClick#aniSmile#aniNod#aniFunnyface002#aniFunnyface005#aniHair#aniLookup#aniSalute#aniWow";
			modelConfig.clickAnimationNames = "aniWait#aniClick#aniSmile#aniNod#aniFunnyface002#aniFunnyface005#aniHair#aniLookup#aniSalute#aniWow";
			modelConfig.EateffectAnimation = "";
			ModelConfig.msData.Add(modelConfig.key, modelConfig);
		}
		return ModelConfig.msData;
	}

	/// <summary>
	/// Returns null for an unknown key such as "fenrefen:m", since the second entry's key uses an
	/// underscore, not a colon.
	/// </summary>
	public static ModelConfig Tem(params object[] keys)
	{
		ModelConfig.Dic();
		string key = keys[0].ToString();
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				key = key + ":" + keys[i].ToString();
			}
		}
		ModelConfig result;
		if (ModelConfig.msData.TryGetValue(key, out result))
		{
			return result;
		}
		return null;
	}

	protected static Dictionary<string, ModelConfig> msData = new Dictionary<string, ModelConfig>();
	protected static bool msIsInit = false;
}
