/// <summary>
/// The "please wait" panel ("UI/HttpLoadingPanel") shown during a server request; testHttp hides it
/// when the request ends.
/// </summary>
public class HttpLoadingPanel : PanelBase
{
	private static HttpLoadingPanel _instance;

	public static HttpLoadingPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new HttpLoadingPanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		if (b)
			Create("UI/HttpLoadingPanel");
		if (transform != null)
			base.Show(b);
	}
}
