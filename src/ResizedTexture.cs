/*
 * Component that only stores two public integers: a texture width and height.
 */
using UnityEngine;

public class ResizedTexture : MonoBehaviour
{
    public int m_OriginalTextureWidth;
    public int m_OriginalTextureHeight;
}
