// Stand-in for Photon's hashtable (ExitGames.Client.Photon.Hashtable): the project only names the type.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object> { }
}
