/*
 * Holds no behavior; Start and Update are both empty.
 */
using UnityEngine;


public class ShareButton : MonoBehaviour
{
    private void Start() { }

    private void Update() { }
}
