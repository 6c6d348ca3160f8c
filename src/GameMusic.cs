/*
 * Marker component that Game looks up to reuse the persistent music object.
 */
using UnityEngine;
public class GameMusic : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}
