/*
 * Declares a Unity component whose body adds no fields or methods.
 */
using UnityEngine;

public class CLevel : MonoBehaviour
{
}
