/*
 * Sets up the necklace step. On start it builds one necklace per configured entry under the
 * character's necklace controller and runs a repeating inactivity voice timer. When closing, it
 * leaves a copy of the controller in view, moves the original off screen, reshapes its curves from
 * the configured points and renders it to an image before the base closing sequence continues.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TelraTia.Extensions;

[System.Serializable]
public class NecklaceBezierInfo
{
	/// <summary>
	/// Must equal the necklace's GameObject name: CreateNecklace uses it as that name, and
	/// AdjustBezierCurves matches on it.
	/// </summary>
	public string m_NecklaceName;
	public Vector3 m_NecklaceBezierStartPoint;
	public Vector3 m_NecklaceBezierEndPoint;
	public Vector3 m_NecklaceBezierStartControlPoint;
	public Vector3 m_NecklaceBezierEndControlPoint;
}

public class NecklaceStepView : StepView<NecklaceStep, NecklaceStepComponent>
{	
	private const float INACTIVITY_TIME = 30f;
	protected const string NECKLACE_INACTIVITY_VO_PATH = "InGame/RalvovikFF_InGame_NecklaceInactivity";

	public NecklaceBezierInfo[] m_NecklacesToCreate;

	protected Timer m_InactivityTimer;

    private readonly Vector3 HIDDEN_NECKLACE = new Vector3(-10000, 0f, 0f);
	
	protected override void Start()
	{
		base.Start();
		CameraManager.Init();
		foreach (NecklaceBezierInfo necklace in m_NecklacesToCreate)
		{
			CreateNecklace(necklace.m_NecklaceName);
		}
		m_InactivityTimer = new Timer(INACTIVITY_TIME);
		// On timeout the handler restarts the timer, so the voice line repeats every 30 seconds
		// while the view keeps updating.
		m_InactivityTimer.m_OnDone += OnInactivityTimeOut;
		m_InactivityTimer.Start();
	}

	protected override void Update()
	{
		base.Update();
		if (m_InactivityTimer != null)
		{
			m_InactivityTimer.Update();
		}
	}
	
	protected override void OnViewOpened()
	{
		base.OnViewOpened();
		OpenTrays();
	}

	protected override void StartClosingSequence ()
	{
		this.StartStoppableCoroutine(RenderNecklace(), true);
	}

	protected void OnInactivityTimeOut()
	{
		m_InactivityTimer.Start(INACTIVITY_TIME);
		VOController.Instance.PlayVO(new VOController.sVOInfo(NECKLACE_INACTIVITY_VO_PATH, false, false, false));
	}
	
	private void AdjustBezierCurves(List<Necklace> allNecklaces)
	{
		// Each entry updates at most one necklace, the first with its name, and necklaces with no
		// entry keep their curves. The points are set as local positions before the curve is
		// rebuilt and the beads are re-centred.
		foreach (NecklaceBezierInfo necklace in m_NecklacesToCreate)
		{
			for (int index = 0; index < allNecklaces.Count; index++)
			{
				Necklace currentNecklace = allNecklaces[index];
				if (necklace.m_NecklaceName == currentNecklace.name)
				{
					currentNecklace.Chain.m_Bezier.m_StartPoint.localPosition = necklace.m_NecklaceBezierStartPoint;
					currentNecklace.Chain.m_Bezier.m_EndPoint.localPosition = necklace.m_NecklaceBezierEndPoint;
					currentNecklace.Chain.m_Bezier.m_StartControlPoint.localPosition = necklace.m_NecklaceBezierStartControlPoint;
					currentNecklace.Chain.m_Bezier.m_EndControlPoint.localPosition = necklace.m_NecklaceBezierEndControlPoint;
					currentNecklace.Chain.BuildBezier();
					currentNecklace.CenterBeads();
					break;
				}
			}
		}
	}

	private IEnumerator RenderNecklace()
	{
		NecklaceCharacterBase necklaceCharacterBase = (NecklaceCharacterBase)StepManager.Instance.GetActivePersistentObject();
		if (necklaceCharacterBase != null)
		{
			// The copy takes the original's parent and place, so the scene still shows a necklace
			// while the original, at (-10000, 0, 0), is reshaped and rendered by a camera placed
			// at its position.
			NecklaceController newNecklaceController = ((GameObject)Instantiate(necklaceCharacterBase.m_NecklaceController.gameObject)).GetComponent<NecklaceController>();
			if (newNecklaceController != null)
			{
				newNecklaceController.transform.parent = necklaceCharacterBase.m_NecklaceController.transform.parent;
				necklaceCharacterBase.m_NecklaceController.transform.position = HIDDEN_NECKLACE;
				AdjustBezierCurves(necklaceCharacterBase.m_NecklaceController.Necklaces);
				if (m_StepComponents.Count > 0)
				{
					yield return this.StartStoppableCoroutine(m_StepComponents[0].RenderNecklaceAtEndOfFrame(necklaceCharacterBase.m_NecklaceController), true);
				}
			} 
			// Runs after the render finishes, and only when a persistent character object exists.
			base.StartClosingSequence();
		}
	}
	
	private void CreateNecklace(string chainID)
	{
		NecklaceCharacterBase necklaceCharacterBase = (NecklaceCharacterBase)StepManager.Instance.GetActivePersistentObject();
		if (necklaceCharacterBase != null)
		{
			GameObject necklace = new GameObject(chainID);
			Necklace necklaceObject = necklace.AddComponent<Necklace>();
			if (necklaceCharacterBase != null)
			{
				necklaceCharacterBase.m_NecklaceController.AddNecklace(necklaceObject);
				// Needs at least three anchors; the necklace goes under the third.
				necklace.transform.parent = necklaceCharacterBase.m_NecklaceController.m_NecklaceAnchor[2];
			}
			necklace.transform.localPosition = Vector3.zero;
			necklaceObject.SwitchChain(chainID);
			necklaceObject.Chain.BuildBezier();
			necklaceObject.CenterBeads();
		}
	}
}
