/*
 * Step type for the necklace stage; loading defers entirely to the base Step.
 */
using System.Security;

public class NecklaceStep : Step
{
	public NecklaceStep(SecurityElement child)
		: base(child)
	{
	}

	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
	}
}
