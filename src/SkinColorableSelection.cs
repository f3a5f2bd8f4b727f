/*
 * Extends the base colour selection with a second renderer list, which receives outline colours
 * through the shared SetColor.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinColorableSelection : ColorableSelection 
{
    public List<Renderer> m_OutlineColorableObjects = new List<Renderer>();

    public virtual void SetOutlineColor(Color color)
    {
        SetColor(color, m_OutlineColorableObjects);
    }
}
