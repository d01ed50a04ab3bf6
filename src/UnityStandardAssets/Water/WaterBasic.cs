/*
 * Animates the wave offset of the renderer's shared material each frame, in the editor too.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {
        void Update()
        {
            var rend = GetComponent<Renderer>();
            if (!rend)
                return;

            var mtl = rend.sharedMaterial;
            if (!mtl)
                return;

            var v = mtl.GetVector("WaveSpeed");
            var waveScale = mtl.GetFloat("_WaveScale");

            // The offset is WaveSpeed times time/20 times _WaveScale, with each component wrapped
            // into 0..1. For example, speed 1, scale 2 and time 10 s give 1 * 0.5 * 2 = 1, which
            // wraps to 0.
            var t = (Time.time/20.0f);
            var wsOffset = v*(t*waveScale);
            var offsetClamped = new Vector4 (Mathf.Repeat(wsOffset.x, 1.0f), Mathf.Repeat(wsOffset.y, 1.0f), Mathf.Repeat(wsOffset.z, 1.0f), Mathf.Repeat(wsOffset.w, 1.0f));

            mtl.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
