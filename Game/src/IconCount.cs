// One line of the kill record on the results panel: a monster's icon and how many were killed.
public class IconCount
{
	public string icon;
	public int count;
}
