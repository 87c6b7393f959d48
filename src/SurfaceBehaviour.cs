/// <summary>
/// Subclass of SurfaceAbstractBehaviour that adds no members of its own.
/// </summary>
public class SurfaceBehaviour : SurfaceAbstractBehaviour
{

    #region UNITY_MONOBEHAVIOUR_METHODS

    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
