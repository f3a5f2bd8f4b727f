/*
 * Applies one tint to a set of renderers and particle systems and remembers it. SetColor works on
 * the renderer list it is given or, when none is given, on m_ColorableObjects. Materials exposing
 * _BaseColor also get a lightened highlight and a darkened outline shade, while materials with
 * only _Color get the plain color.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorableSelection : MonoBehaviour
{
    public List<Renderer> m_ColorableObjects = new List<Renderer>();

    public List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();

    protected Color m_SelectedColor = Color.white;

    public virtual void SetColor( Color color, List<Renderer> colorables = null )
    {
        if( colorables == null )
            colorables = m_ColorableObjects;

        foreach( Renderer renderer in colorables )
        {
            // Null renderers and renderers without a material are skipped rather than throwing.
            if( renderer != null && renderer.material != null )
            {
                if( renderer.material.HasProperty( "_BaseColor" ) )
                {
                    renderer.material.SetColor( "_BaseColor", color );
                    renderer.material.SetColor( "_HighlightColor", color.Lighten( 0.3f ) );
                    renderer.material.SetColor( "_OutlineColor", color.Darken( 0.3f ) );
                }
                else if( renderer.material.HasProperty( "_Color" ) )
                    renderer.material.color = color;
            }
        }

        foreach( ParticleSystem particle in m_ParticleSystems )
        {
            particle.startColor = color;
        }

        // Kept in a protected field so subclasses can read the last applied color.
        m_SelectedColor = color;
    }
}
