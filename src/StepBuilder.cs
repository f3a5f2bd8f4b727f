/*
 * Builds a Step subclass chosen by the element's tag name and passes the element to that class's
 * constructor.
 */
using System;
using System.Security;

public class StepBuilder
{
    public StepBuilder() { }

    public static Step BuildStep(SecurityElement child)
    {
        Step step = null;

        if (child != null) {
            // A tag of Move resolves to MoveStep. Without an assembly name, Type.GetType searches
            // only the calling assembly and mscorlib.
            Type stepType = Type.GetType( child.Tag + "Step" );

            if( stepType == null )
            {
                UnityEngine.Debug.LogError( "Step could not be instantiated as the element named " + child.Tag + "Step is not the name of a derived class of Step" );
            }

            else {
                // The as cast yields null if the created type does not derive from Step.
                step = Activator.CreateInstance( stepType, child ) as Step;
            }
        }

        return step;
    }
}
