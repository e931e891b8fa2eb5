/*
 * Base class for UI panel logic, holding the shared parameterless callback type.
 */
using UnityEngine;

public class UILogicBase : MonoBehaviour
{
    public delegate void OnClickCallBack();
}
