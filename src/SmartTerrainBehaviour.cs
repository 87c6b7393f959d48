/// <summary>
/// Subclass of SmartTerrainAbstractBehaviour that adds no members of its own.
/// </summary>
public class SmartTerrainBehaviour : SmartTerrainAbstractBehaviour
{

    #region UNITY_MONOBEHAVIOUR_METHODS

    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
