/*
 * When a picked item carries a WheelDataItem, loads the makeup mask named by its ItemId. It sets
 * that mask as the canvas's _SrcTex and as the hint's main texture, then runs the base handling.
 * Other items skip all of this, including the base handling.
 */
using UnityEngine;

public class MaskColoringStepComponent : ColoringStepComponent
{
    protected const string MAKEUP_MASKS_TEXTURE_PATH = "Textures/Masks/Makeup/";

    public override void OnItemSelected(GameObject item)
    {
        //Change the mask
        WheelDataItem wheelData = item.GetComponent<WheelDataItem>();

        if (wheelData != null)
        {
            Texture2D mask = Resources.Load(MAKEUP_MASKS_TEXTURE_PATH + wheelData.ItemId) as Texture2D;

            ColoringCanvas.m_Renderer.material.SetTexture("_SrcTex", mask);

            if(m_MaskHint != null && m_MaskHint.renderer != null && m_MaskHint.renderer.material != null)
            {
                m_MaskHint.renderer.material.mainTexture = mask;
            }

            base.OnItemSelected(item);
        }
    }
}
