using UnityEngine;

/// <summary>
/// Background of the game scene. GameManager switches it to the evening and then the night look
/// as the distance grows.
/// </summary>
public class BgController : MonoBehaviour {
	public Sprite sunsetSprite;
	public Sprite nightSprite;

	private SpriteRenderer bgRenderer;

	void Awake () {
		bgRenderer = GetComponent<SpriteRenderer>();
	}

	public void BeginSunset () {
		Debug.Log("BgController BeginSunset");
		//夕方の背景に変更
		bgRenderer.sprite = sunsetSprite;
	}

	public void BeginNight () {
		Debug.Log("BgController BeginNight");
		//夜の背景に変更
		bgRenderer.sprite = nightSprite;
	}
}
