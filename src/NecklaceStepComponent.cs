/*
 * Renders the current necklaces into a texture after the frame ends and shows it on a mesh, and
 * copies selection data from another step component.
 */
using System.Collections;
using TelraTia.Extensions;
using UnityEngine;

public class NecklaceStepComponent : SelectionStepComponent
{
	public const int RENDER_TEXTURE_SIZE = 800;

	public const int LOW_END_RENDER_TEXTURE_RESOLUTION = 128;

	public const int HIGH_END_RENDER_TEXTURE_RESOLUTION = 256;

	public MeshRenderer m_NecklaceImageMeshRenderer;

	public override void Copy(StepComponent copyFrom, bool activateComponent = true)
	{
		base.Copy(copyFrom, activateComponent);
		SelectionStepComponent selectionStepComponent = copyFrom as SelectionStepComponent;
		// Copying happens only when the source has an item, and that item is reactivated before it
		// is assigned here.
		if (selectionStepComponent.Item != null)
		{
			SelectedColor = selectionStepComponent.SelectedColor;
			selectionStepComponent.Item.gameObject.SetActive(true);
			SetItem(selectionStepComponent.ItemId, selectionStepComponent.Item);
		}
	}

	public IEnumerator RenderNecklaceAtEndOfFrame(NecklaceController necklaceController)
	{
		yield return new WaitForEndOfFrame();
		Color transparentBlack = new Color(0f, 0f, 0f, 0f);
		GameObject gO = new GameObject("RenderCamera");
		Camera newCam = gO.AddComponent<Camera>();
		// Disabled so it never draws to the screen on its own; it is used only for the one render
		// below.
		newCam.enabled = false;
		newCam.clearFlags = CameraClearFlags.SolidColor;
		newCam.backgroundColor = transparentBlack;
		newCam.orthographic = true;
		// An orthographic size of 400 shows 800 world units vertically around the controller.
		newCam.orthographicSize = 400f;
		// Extreme clip planes keep depth from cutting off any part of the necklaces.
		newCam.nearClipPlane = float.MinValue;
		newCam.farClipPlane = float.MaxValue;
		newCam.cullingMask = LayerMask.GetMask("Render");
		Vector3 cameraPosition = necklaceController.transform.position;
		cameraPosition.z = -100f;
		newCam.transform.position = cameraPosition;
		// The necklaces are moved to the Render layer because the culling mask draws only that
		// layer.
		SetNecklacesLayer(necklaceController, "Render");
		int res = HIGH_END_RENDER_TEXTURE_RESOLUTION;
		if (HardwareManager.Instance.IsLowEndDevice())
		{
			res = LOW_END_RENDER_TEXTURE_RESOLUTION;
		}
		Texture2D pngTexture = ImageManager.RenderToTexture(newCam, res, res, TextureFormat.ARGB32, RenderTextureFormat.ARGB32, null, true, true);
		m_NecklaceImageMeshRenderer.material.mainTexture = pngTexture;
		Object.Destroy(gO);
	}

	private void SetNecklacesLayer(NecklaceController necklaceController, string layer)
	{
		foreach (Necklace necklace in necklaceController.Necklaces)
		{
			necklace.SetLayer(layer);
		}
	}
}
