// Menu, help, back and quit; photo take, save, share and cancel (UIAction, QuitControl, PhotoAction, ShareAction).
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UITests
{
	static Transform T(string path) => App.Find(path).transform;

	static void Near(Vector3 expected, Vector3 actual) =>
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);

	[Fact]
	public void MenuHelpBackAndQuit()
	{
		using var app = new App();
		var uia = App.PA.UIA;
		app.Do("press Actions/UIAction SwitchMenu", "press Actions/UIAction SwitchHelp", "wait 1.5");
		Assert.True(uia.IsOn);
		Near(new Vector3(0, -70, 0), T("UI/HUD/Menu/Photo").localPosition);
		Near(new Vector3(0, -630, 0), T("UI/HUD/Menu/Mode").localPosition);
		Assert.Equal(-1f, T("UI/HUD/Menu/MenuButton").localScale.x, 2);
		Assert.True(uia.Helpmap.activeSelf);
		Near(Vector3.zero, uia.Helpmap.transform.localPosition);

		// Back closes what is open and offers no quit; a second back offers it.
		app.Do("key escape", "wait 1.5");
		Assert.False(uia.IsOn || uia.HelpIsOn || uia.Helpmap.activeSelf || App.PA.QCtrl.quitPanel.activeSelf);
		Near(Vector3.zero, T("UI/HUD/Menu/Mode").localPosition);
		Assert.Equal(1f, T("UI/HUD/Menu/MenuButton").localScale.x, 2);
		app.Do("key escape");
		Assert.True(App.PA.QCtrl.quitPanel.activeSelf);
		Assert.DoesNotContain("[quit]", app.Log);
		app.Do("press Actions/QuitControl quitOK");
		Assert.Contains("[quit]", app.Log);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void BackClosesPanelsBeforeOfferingQuit()
	{
		using var app = new App();
		var uia = App.PA.UIA;
		var quit = App.PA.QCtrl.quitPanel;
		// Back with the quit panel shown closes it again.
		app.Do("key escape", "key escape");
		Assert.False(quit.activeSelf);
		// The menu button closes a shown quit panel.
		app.Do("key escape", "press Actions/UIAction SwitchMenu");
		Assert.False(quit.activeSelf);
		Assert.True(uia.IsOn);
		// A long tap on the empty background closes the menu and the M panel.
		app.Do("press Actions/UIAction switchMpanel", "wait 0.5");
		Assert.True(uia.MPanel.activeSelf);
		app.Do("longtap 20 20", "wait 1");
		Assert.False(uia.IsOn || uia.MpanelIsOn || uia.MPanel.activeSelf || quit.activeSelf);
	}

	[Fact]
	public void PhotoTakeAndSave()
	{
		using var app = new App();
		var uia = App.PA.UIA;
		app.Do("qr " + Content.Picture("redblue", 1, 2, new byte[] { 255, 0, 0, 255, 0, 0, 255, 255 }), "press Actions/UIAction TakePhoto", "wait 1");
		Assert.True(uia.PhotoPanel.activeSelf && uia.PhotoPanelIsOn);
		Assert.Equal(1f, uia.PhotoPanel.transform.localScale.x, 2);
		var shot = (Texture2D)uia.PhotoTexture.mainTexture;
		Assert.Equal((720, 1280), (shot.width, shot.height));
		Assert.Equal((new Color32(0, 0, 255, 255), new Color32(255, 0, 0, 255)), (shot.GetPixels32()[0], shot.GetPixels32()[720 * 1280 - 1])); // the camera's picture
		// The interface hidden for the capture is back.
		Assert.True(App.Find("UI/HUD") != null && !publicvirable.IsTakingPhoto);

		app.Do("press Actions/UIAction SavePhoto", "wait 1");
		var png = File.ReadAllBytes(Assert.Single(Directory.GetFiles(Path.Combine(app.DataDir, "photos"), "*.png")));
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		// Width and height from the IHDR chunk.
		Assert.Equal(720, png[18] << 8 | png[19]);
		Assert.Equal(1280, png[22] << 8 | png[23]);
		Assert.False(uia.PhotoPanel.activeSelf || uia.PhotoPanelIsOn);
	}

	[Fact]
	public void PhotoShareAndCancel()
	{
		using var app = new App();
		var uia = App.PA.UIA;
		// Nothing to save or share before a photo is taken.
		app.Do("press Actions/UIAction Shareimage", "wait 0.2");
		Assert.Null(App.PA.pa.SavePhoto());
		Assert.DoesNotContain("[share]", app.Log);

		app.Do("press Actions/UIAction Sharelink");
		Assert.Contains("[share] AR | Look at this | " + App.ServerUrl + "files/app.apk | \n", app.Log);

		app.Do("press Actions/UIAction TakePhoto", "wait 1", "press Actions/UIAction Shareimage", "wait 0.2",
			"press Actions/UIAction Shareimage", "wait 0.2");
		string file = Assert.Single(Directory.GetFiles(Path.Combine(app.DataDir, "photos")));
		Assert.Equal(2, app.Log.Split('\n').Count(l => l == "[share] AR | Look at this |  | " + file));
		Assert.False(uia.ShareInfo.gameObject.activeSelf);
		Assert.True(uia.PhotoPanel.activeSelf);

		app.Do("press Actions/UIAction CancelPhoto", "wait 1");
		Assert.False(uia.PhotoPanel.activeSelf || uia.PhotoPanelIsOn);
		// A cancel with the panel closed starts nothing.
		app.Do("press Actions/UIAction CancelPhoto");
		Assert.Null(uia.PhotoPanel.GetComponent<iTween>());
	}
}
