/// <summary>
/// Names of the sounds that SoundsManager.LoadSounds loads, each from Resources at "Sounds/" plus
/// the member's name.
/// </summary>
public enum SoundsEnum
{
	propblood,
	buttonmove,
}
