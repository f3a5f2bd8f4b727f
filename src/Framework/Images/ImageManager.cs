using UnityEngine;

/// <summary>Pictures of what a camera sees, as textures the game can keep.</summary>
public static class ImageManager
{
    /// <summary>
    /// Renders the camera into a new width x height texture (or into target). A transparent render
    /// clears to a see-through background, so that only what the camera shows is opaque.
    /// </summary>
    public static Texture2D RenderToTexture(Camera camera, int width, int height, TextureFormat format, RenderTextureFormat renderFormat, Texture2D target = null, bool mipmap = false, bool transparent = false)
    {
        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 24, renderFormat);
        RenderTexture previousTarget = camera.targetTexture;
        Color background = camera.backgroundColor;

        if (transparent)
            camera.backgroundColor = new Color(background.r, background.g, background.b, 0f);

        camera.targetTexture = renderTexture;
        camera.Render();

        RenderTexture previousActive = RenderTexture.active;
        RenderTexture.active = renderTexture;
        Texture2D texture = target ?? new Texture2D(width, height, format, mipmap);
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();

        RenderTexture.active = previousActive;
        camera.targetTexture = previousTarget;
        camera.backgroundColor = background;
        RenderTexture.ReleaseTemporary(renderTexture);

        return texture;
    }
}
