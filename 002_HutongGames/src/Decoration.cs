/*
 * Holds the decoration sprites; GetName returns their names in the same order, so the indices
 * match.
 */
using UnityEngine;

public class Decoration : MonoBehaviour {

    public Sprite[] foregrounds;

    public string[] GetName() {
        string[] names = new string[foregrounds.Length];
        for (int i = 0; i < foregrounds.Length; i++) {
            names[i] = foregrounds[i].name;
        }
        return names;
    }
}
