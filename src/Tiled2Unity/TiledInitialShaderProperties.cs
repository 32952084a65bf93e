/*
 * On Awake, gives a mesh's material a white color carrying the configured opacity as alpha, when
 * the opacity is below 1 and the shader has a _Color property.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class TiledInitialShaderProperties : MonoBehaviour
    {
        [Range(0f, 1f)]
        public float InitialOpacity = 1f;

        void Awake()
        {
            MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
            if (InitialOpacity != 1f)
            {
                // Reading renderer.material gives this renderer its own material instance, so
                // other meshes keep their opacity.
                if (renderer.material.HasProperty("_Color"))
                {
                    renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, InitialOpacity));
                }
            }
        }
    }
}
