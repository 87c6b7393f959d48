using UnityEngine;

/// <summary>
/// Back handling: closes whatever panel is open, and offers the quit panel when nothing is.
/// </summary>
public class QuitControl : MonoBehaviour {
	
	public GameObject quitPanel;
	public bool QuitPanelIsOn = false;
	
	private mPublicActions mPA;
	
	void Awake(){
		mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
	}
	
	void Start () {
		quitPanel.SetActive(QuitPanelIsOn);
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!UIback()) quitPanelcomeout();
		}
	}
	
	public void quitPanelcomeout()
	{
		quitPanel.SetActive(true);
		QuitPanelIsOn = true;
	}
	
	public void quitPanelexit()
	{
		quitPanel.SetActive(false);
		QuitPanelIsOn = false;
	}
	
	/// <summary>
	/// Sent by the quit panel's button.
	/// </summary>
	public void quitOK()
	{
		mPA.UIA.Quit();
	}
	
	/// <summary>
	/// Closes help, the menu icons, the photo panel, the M panel and the quit panel; returns
	/// whether any was open.
	/// </summary>
	public bool UIback()
	{
		UIAction uia = mPA.UIA;
		bool closed = QuitPanelIsOn;
		quitPanelexit();
		if (uia.HelpIsOn) { uia.helpGoBack(); closed = true; }
		if (uia.IsOn) { uia.SwitchMenu(); closed = true; }
		if (uia.PhotoPanelIsOn) { uia.CancelPhoto(); closed = true; }
		if (uia.MpanelIsOn) { uia.MpanelOff(); closed = true; }
		return closed;
	}
}
