/*
 * Tints this object's MeshRenderer material, starting blue in Start; the public methods switch it
 * to red, green or blue.
 */
using UnityEngine;

public class RC_Change_Color : MonoBehaviour {
    void Start() {
        ColorBlue();
    }

    public void ColorRed() {
        // Without a MeshRenderer the call does nothing.
        if (GetComponent<MeshRenderer>()) {
            // Each tint sets its own channel to 255, the other two to 150, and alpha to 255.
            GetComponent<MeshRenderer>().material.color = new Color32(255, 150, 150, 255);
        }
    }

    public void ColorGreen() {
        if (GetComponent<MeshRenderer>()) {
            GetComponent<MeshRenderer>().material.color = new Color32(150, 255, 150, 255);
        }
    }

    public void ColorBlue() {
        if (GetComponent<MeshRenderer>()) {
            GetComponent<MeshRenderer>().material.color = new Color32(150, 150, 255, 255);
        }
    }
}
