/*
 * Marks a Step as the sticker step; all XML loading is left to the base Step.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;

public class StickerStep : Step
{
	public StickerStep(SecurityElement child) : base(child)
	{}
}
