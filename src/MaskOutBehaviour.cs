using UnityEngine;

public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
	#region MONOBEHAVIOUR_METHODS

	void Start()
	{
		if (QCARRuntimeUtilities.IsQCAREnabled())
		{
			// Only the count is used here. Every material slot is replaced by maskMaterial below.
			int numMaterials = renderer.sharedMaterials.Length;

			if(numMaterials == 1)
			{
				// If only one material is used, just set the mask material to it.
				renderer.sharedMaterial = maskMaterial;
			}
			else
			{
				// If multiple materials because the asset has been sliced up using AssetBundle Builder
				// The all have to be replaced by the mask.
				Material[] maskMaterials = new Material[numMaterials];
			
				// Every slot gets the mask, so no submesh keeps its own material.
				for (int i = 0; i < numMaterials; i ++)
				{
					maskMaterials[i] = maskMaterial;
				}
				renderer.sharedMaterials = maskMaterials;
			}
		}
	}
	#endregion // MONOBEHAVIOUR_METHODS
}
