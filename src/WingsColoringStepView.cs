using UnityEngine;
using TelraTia.Extensions;

public class WingsColoringStepView : ColoringStepView<WingsColoringStep, ColoringStepComponent>
{
	public WingsColoringStepView() : base() {}

	// Called when a step is started in a flow.
	protected override void OnViewOpened()
	{
		// The base opening runs first so m_Step and its parameters are ready before the mode is
		// read.
		base.OnViewOpened();
		
		// Since rainbow wings only has a back piece, we need to superpose it on top of this part when it'll be enabled
		if ((m_Step.StepParameters.GetOrNull<string>("Mode") == "Wings"))
		{
			// Only the first WingsItem under the active persistent object is superposed.
			WingsItem activePersistentWing = StepManager.Instance.GetActivePersistentObject().GetComponentInChildren<WingsItem>();
			
			if (activePersistentWing != null)
			{
				activePersistentWing.SuperposeWings();
			}
		}

		// The intro voice prompt depends on pack ownership: the cape intro when the pack is
		// unlocked, otherwise the coloring intro.
		if (GenericFunctions.IsPackUnlocked("SuperheroPack"))
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_CapeIntro", false, true, true));		
		}
		else
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo("InGame/RalvovikFF_InGame_ColouringIntro", false, true, true));		
		}
	}
}
