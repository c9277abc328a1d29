/*
 * Slides a progress marker toward the current wave's child position on the bar matching the total
 * wave count.
 */
using UnityEngine;

public class UIProgressWave : MonoBehaviour
{
	public static UIProgressWave instance;

	[SerializeField] GameObject[] listUIProgess;

	[SerializeField] Transform progressWave;

	[SerializeField] float speed;

	public int totalWave;

	bool isUpdateUI;

	float xTarget;

	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if (isUpdateUI)
		{
			Vector3 targetPo = progressWave.localPosition;
			targetPo.x = Mathf.MoveTowards(targetPo.x, xTarget, speed * Time.deltaTime);
			progressWave.localPosition = targetPo;

			// Exact equality works because MoveTowards returns the target once it is within reach.
			if (targetPo.x == xTarget)
			{
				isUpdateUI = false;
			}
		}
	}

	public void UpdateTotalWave(int total)
	{
		totalWave = total;

		// Bars are indexed by total minus 2, so a total of 2 uses element 0.
		listUIProgess[totalWave - 2].SetActive(true);
	}

	public void UpdateUITarget(int curWave)
	{
		xTarget = listUIProgess[totalWave - 2].transform.GetChild(curWave).localPosition.x;

		isUpdateUI = true;
	}

}
