/// <summary>
/// Who acts; GameControl's skills always pass P1, the default value.
/// </summary>
public enum JoyControl
{
	P1,
	P2,
	JoystickA,
}
