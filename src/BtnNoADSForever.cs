/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BtnNoADSForever : MonoBehaviour
{
}
