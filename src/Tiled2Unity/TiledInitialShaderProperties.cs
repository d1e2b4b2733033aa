/*
 * On Awake, sets the attached mesh's material colour to white with the chosen alpha, skipping the
 * change at full opacity or when the shader has no _Color property.
 */
using UnityEngine;
using System;

namespace Tiled2Unity
{
    public class TiledInitialShaderProperties : MonoBehaviour
    {
        [Range(0, 1)]
        public float InitialOpacity = 1;

        // Use this for initialization
        void Awake()
        {
            MeshRenderer renderer = this.gameObject.GetComponent<MeshRenderer>();

            if (this.InitialOpacity != 1 && renderer.material.HasProperty("_Color")) 
            {
                renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, this.InitialOpacity));
            }
        }
    }
}
