/*
 * An empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class CatControl : MonoBehaviour {
    public CatControl() {
    }

    private void Start() {
    }

    private void Update () {
    }
}
