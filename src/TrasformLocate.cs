using UnityEngine;

/// <summary>
/// A placement: kind "1" places the content, kind "2" places P_Camera.
/// </summary>
public class TrasformLocate
{
	public string locatekind;
	public Vector3 t = Vector3.zero;
	public Vector3 r = Vector3.zero;
	public Vector3 s = Vector3.one;
}
