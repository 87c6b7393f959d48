/// <summary>
/// Subclass of TextRecoAbstractBehaviour that adds no members of its own.
/// </summary>
public class TextRecoBehaviour : TextRecoAbstractBehaviour
{

    #region UNITY_MONOBEHAVIOUR_METHODS

    #endregion // UNITY_MONOBEHAVIOUR_METHODS
}
