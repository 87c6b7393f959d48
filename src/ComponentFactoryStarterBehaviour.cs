using UnityEngine;

public class ComponentFactoryStarterBehaviour : MonoBehaviour
{		
	#region MONOBEHAVIOUR_METHODS

	/// <summary>
	/// Set in Awake, which runs before any Start in the loaded scene.
	/// </summary>
	void Awake()
	{
		// Initializing the BehaviourComponentFactory setting the instance to be a Vuforia one
		BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();

	}
	
	#endregion // MONOBEHAVIOUR_METHODS
}
