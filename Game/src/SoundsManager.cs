using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds, loaded once by name through Resources ("Sounds/&lt;name&gt;"); a missing one is null.
/// </summary>
public class SoundsManager
{
	static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public static void LoadSounds()
	{
		foreach (string name in Enum.GetNames(typeof(SoundsEnum)))
			clips[name] = Resources.Load("Sounds/" + name) as AudioClip;
	}

	public static AudioClip getByName(string name)
	{
		AudioClip clip;
		clips.TryGetValue(name, out clip);
		return clip;
	}

	public static AudioClip getByName(SoundsEnum sound)
	{
		return getByName(sound.ToString());
	}
}
