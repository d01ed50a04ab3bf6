/*
 * Switches the global shader keywords for water vertex displacement, setting the ON keyword when
 * the component is enabled and the OFF keyword when it is disabled. Awake applies the pair that
 * matches the current state, in the editor as well.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class Displace : MonoBehaviour
    {
        public void Awake()
        {
            if(enabled){
                OnEnable ();
            }else{
                OnDisable ();
            }
        }
        public void OnEnable ()
        {
            Shader.EnableKeyword ("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword ("WATER_VERTEX_DISPLACEMENT_OFF");
        }
        public void OnDisable()
        {
            Shader.EnableKeyword ("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword ("WATER_VERTEX_DISPLACEMENT_ON");
        }
    }
}
