using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle effects, loaded by name through Resources ("Effects/&lt;name&gt;") and placed where they
/// happen; a missing one is skipped.
/// </summary>
public class EffectManager
{
	static Dictionary<EffectEnum, GameObject> effects = new Dictionary<EffectEnum, GameObject>();

	public static void LoadEffects()
	{
		foreach (EffectEnum effect in Enum.GetValues(typeof(EffectEnum)))
			Load(effect);
	}

	static GameObject Load(EffectEnum effect)
	{
		return effects[effect] = Resources.Load("Effects/" + effect) as GameObject;
	}

	// Loads the effect again if it was lost with its assets.
	public static void initPref(EffectEnum effect, Vector3 position)
	{
		GameObject prefab;
		if (!effects.TryGetValue(effect, out prefab) || !prefab)
			prefab = Load(effect);
		if (prefab)
			(UnityEngine.Object.Instantiate(prefab) as GameObject).transform.position = position;
	}
}
