/*
 * When its view opens, builds a banner from the current step's prefab path and places it under
 * this view; closing the view hides it and destroying the view destroys it at once.
 */
using UnityEngine;

public class BannerViewComponent : ViewComponent 
{
	protected BannerController m_BannerController;
	public override void OnViewOpened ()
	{
		// have to fetch the prefabpath here so that it plays nice with the ActiveItemManager
		Step currentStep = StepManager.Instance.GetCurrentStep();
		
		// An empty path means the step has no banner, so the field stays null and the close and
		// destroy paths skip it.
		if(!string.IsNullOrEmpty(currentStep.BannerPrefabPath))
		{
			m_BannerController = Object.Instantiate(Resources.Load<BannerController>(currentStep.BannerPrefabPath)) as BannerController;
			m_BannerController.transform.parent = this.transform;
			// The pack name must be set before Open, which checks it against unlocked products.
			m_BannerController.PackName = currentStep.BannerPackName;
			m_BannerController.Open();
		}
	}
	
	public override void StartClosingSequence ()
	{
		if(m_BannerController != null)
		{
			m_BannerController.Close();
		}
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		if(m_BannerController != null)
		{
			GameObject.DestroyImmediate(m_BannerController.gameObject);
			m_BannerController = null;
		}
	}
}
