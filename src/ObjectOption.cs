/*
 * Stores an integer ObjectID, set in the Inspector, on the GameObject it is attached to.
 */
using UnityEngine;

public class ObjectOption : MonoBehaviour
{

    public int ObjectID;
}
