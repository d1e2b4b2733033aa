/*
 * Empty component with no fields or methods, so it adds only a type.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class SortingLayerExposed : MonoBehaviour
    {
    }
}
