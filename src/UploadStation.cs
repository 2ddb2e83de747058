/*
 * Declares an UploadStation component whose body contains no members or callbacks.
 */
using UnityEngine;
using UnityEngine.Networking;

public class UploadStation : MonoBehaviour
{

}
