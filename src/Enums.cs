/*
 * A private enum of anomaly kinds, nested in an otherwise empty component.
 */
using UnityEngine;

public class Enums : MonoBehaviour
{
    private enum Anomalie
    {
        Added,
        Disappeard,
        Modified,
    }
}
