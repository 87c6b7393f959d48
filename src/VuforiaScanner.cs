using UnityEngine;
using ZXing;

/// <summary>
/// Reads QR codes from the AR camera's picture in AR and QR-AR modes while scanning is allowed,
/// and loads the index the code names.
/// </summary>
public class VuforiaScanner : MonoBehaviour {
	
	private BarcodeReaderGeneric reader;
	private byte[] lastPixels;
	
	private mPublicActions mPA;
	
	void Awake(){
		mPA = (mPublicActions)FindObjectOfType(typeof(mPublicActions));
		reader = new BarcodeReaderGeneric();
		reader.Options.PossibleFormats = new BarcodeFormat[] { BarcodeFormat.QR_CODE };
		reader.Options.TryHarder = true;
	}
	
	void Update () {
		if (!publicvirable.IsReadyScanQR || (publicvirable.CameraMod != publicvirable.CamMod.ARCamera && publicvirable.CameraMod != publicvirable.CamMod.QRARCamera))
		{
			lastPixels = null;
			return;
		}
		
		byte[] pixels = ARCameraFeed.Pixels;
		// An unchanged picture is decoded once per scanning spell.
		if (pixels == null || pixels == lastPixels) return;
		lastPixels = pixels;
		
		Result result = reader.Decode(new RGBLuminanceSource(pixels, ARCameraFeed.Width, ARCameraFeed.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
		if (result == null) return;
		
		Debug.Log("QR: " + result.Text);
		publicvirable.IsReadyScanQR = false;
		// The server looks the code's text up as an index hash.
		mPA.ld.LodByQrcode(result.Text);
	}
}
