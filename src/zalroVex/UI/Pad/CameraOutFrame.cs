/*
 * Post-processing effect that copies the camera image through a material built from CurShader,
 * passing grainTexture as _GrainTex; with no shader it copies the image unchanged. It runs in edit
 * mode too, and it disables itself in Start where image effects aren't supported.
 */
using UnityEngine;

namespace zalroVex.UI.Pad
{
    [ExecuteInEditMode]
    public class CameraOutFrame : MonoBehaviour
    {
        public Shader CurShader;
        private Material curMaterial;

        public Texture grainTexture;

        void Start()
        {
            // Disable the image effect if the shader can't
            // run on the users graphics card
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }
        }

        #region Mono
        /// <summary>
        /// Built once on first use, hidden from the scene and never saved; a later change to
        /// CurShader doesn't reach it.
        /// </summary>
        private Material material
        {
            get
            {
                if (curMaterial == null)
                {
                    curMaterial = new Material(CurShader);
                    curMaterial.hideFlags = HideFlags.HideAndDontSave;
                }
                return curMaterial;
            }
        }

        void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            if (CurShader != null)
            {
                material.SetTexture("_GrainTex", grainTexture);
                Graphics.Blit(src, dest, material);
            }
            else
            {
                Graphics.Blit(src, dest);
            }
        }
        #endregion
    }
}
