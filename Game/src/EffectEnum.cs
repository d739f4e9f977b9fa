/// <summary>
/// Each name, as text, is the prefab EffectManager loads from Effects/.
/// </summary>
public enum EffectEnum
{
	E_Bomb,
	E_DarkHoleBig,
	E_SlowDown,
}
