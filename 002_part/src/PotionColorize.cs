using UnityEngine;

/// <summary>
/// Colours a potion with the colour Kami shuffled for its kind.
/// </summary>
public class PotionColorize : MonoBehaviour {

	public string PotionName;

	void Start () {
		renderer.material.color = Kami.Inst.PotionColor[PotionName].color;
	}
}
