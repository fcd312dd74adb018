/*
 * Holds no behavior; Start and Update are both empty.
 */
using UnityEngine;


public class ShowMover : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update() { }
}
