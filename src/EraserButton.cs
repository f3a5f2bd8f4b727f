/*
 * Toggle button subtype that adds no behaviour of its own.
 */
using UnityEngine;

public class EraserButton : UIToggleButton 
{

}
