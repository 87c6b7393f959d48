/*
 * Shows a button labelled with the tap detector's current charge mode, and each click moves the
 * detector on to the next of four modes. Start sets the local index from the detector's mode, so
 * the cycle continues from whatever mode the detector began in.
 */
using UnityEngine;

public class ChargeModeSwitcher : MonoBehaviour {

    public TapDetector tapDetector;
    /// <summary>
    /// Index into the cycle One, Three, Five, While, which must stay in step with
    /// tapDetector.chargeMode.
    /// </summary>
    int type = 0; // 0=1 Charge   1=3 Charge   2=5 Charge   3=While Touch

    // Use this for initialization
    void Start() {
        // If the detector's mode matches none of the four, type stays 0, and the first click
        // selects Three.
        if (tapDetector.chargeMode == _ChargeMode.One) {
            type = 0;
        }
        else if (tapDetector.chargeMode == _ChargeMode.Three) {
            type = 1;
        }
        else if (tapDetector.chargeMode == _ChargeMode.Five) {
            type = 2;
        }
        else if (tapDetector.chargeMode == _ChargeMode.While) {
            type = 3;
        }
    }

    // Update is called once per frame
    void Update() {

    }

    void OnGUI() {
        //the mode change button
        if (GUI.Button(new Rect(Screen.width - 150, 40, 130, 40), tapDetector.chargeMode.ToString())) {
            type++;
            // Wraps the index after While back to One, so 3 becomes 4 and then resets to 0.
            if (type > 3) {
                type = 0;
            }

            // The index is mapped back to a mode in the same order Start used, so the two mappings
            // must be changed together.
            if (type == 0) {
                tapDetector.chargeMode = _ChargeMode.One;
            }
            else if (type == 1) {
                tapDetector.chargeMode = _ChargeMode.Three;
            }
            else if (type == 2) {
                tapDetector.chargeMode = _ChargeMode.Five;
            }
            else if (type == 3) {
                tapDetector.chargeMode = _ChargeMode.While;
            }
        }
    }
}
