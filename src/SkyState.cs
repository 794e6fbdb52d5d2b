using UnityEngine;

/// <summary>
/// The player's state on "SKY3": its health, which enemy hits take, with a blood flash on each hit.
/// </summary>
public class SkyState : MonoBehaviour {

	public int skyHP = 100;
	public GameObject _bloodPanel;

	public void DamageCalulate(int damage)
	{
		skyHP -= damage;
		bloodTween();
	}

	// The panel shows at full alpha at once, then fades out.
	public void bloodTween()
	{
		TweenAlpha.Begin(_bloodPanel, 0f, 1f);
		TweenAlpha.Begin(_bloodPanel, 0.5f, 0f);
	}
}
