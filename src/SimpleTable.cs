/*
 * On start, queries every weapon joined to its type description through the assigned SimpleSQL
 * manager and writes one line per weapon, in ID order, to the GUI text. It then appends the name
 * of the first weapon whose ID exceeds 4, or a not-found note if that lookup throws.
 */
using UnityEngine;
using SimpleSQL;

public class SimpleTable : MonoBehaviour {

	public SimpleSQLManager dbManager;
	public GUIText outputText;

	void Start () {
		
		SimpleDataTable resultTable;
		
		resultTable = dbManager.QueryGeneric("SELECT W.WeaponID, W.WeaponName, W.Damage, W.Cost, W.Weight, W.WeaponTypeID, T.Description AS WeaponTypeDescription FROM Weapon W " +
		                                     "JOIN WeaponType T ON W.WeaponTypeID = T.WeaponTypeID ORDER BY W.WeaponID ");
		
		outputText.text = "Weapons\n\n";
		
		int row = 0;
		foreach (SimpleDataRow r in resultTable.rows)
		{
			// Index 6 is the WeaponTypeDescription alias.
			outputText.text +=  "Name: '" + r[1].ToString() + "' " +
				"Damage:" + r["Damage"].ToString() + " " +
					"Cost:" + r[3].ToString() + " " +
					"Weight:" + r["Weight"].ToString() + " " +
					"Type:" + r[6] + "\n";
			
			++row;
		}
		
		outputText.text += "\nFirst record where the WeaponID > 4: ";
		
		try 
		{
			outputText.text += dbManager.QueryGeneric("SELECT WeaponName FROM Weapon WHERE WeaponID > 4").rows[0][0].ToString() + "\n";
		}
		catch  // no items found
		{
			outputText.text += "No record found\n";
		}
		
	}
}
