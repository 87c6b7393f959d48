/// <summary>
/// Subclass of UserDefinedTargetBuildingAbstractBehaviour that adds no members of its own.
/// </summary>
public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{

    #region UNITY_MONOBEHAVIOUR_METHODS

    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
