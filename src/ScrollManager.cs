using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays road patterns one after another to the right and moves them left at the scroll speed,
/// removing those that have left the screen. Speeds are negative (leftward), and the distance in
/// metres is the length scrolled so far.
/// </summary>
public class ScrollManager : MonoBehaviour {
	public GameObject[] patterns;
	public GameObject[] tutorialPatterns;

	public float regularSpeed = -12f;
	public float patternWidth = 40f;
	// 最初のパターンの左端
	public float startX = -20f;
	// 右端がここに届くまでパターンを並べる
	public float layLimitX = 60f;
	// 右端がここより左に出たパターンは消す
	public float removeX = -40f;
	// マップレベルが上がる距離
	public int lvUpDistance = 250;

	private List<GameObject> roads = new List<GameObject>();
	private bool isScrolling;
	private bool isTempSpeed;
	private float tempSpeed;
	private float distance;
	private float nextX;
	private int patternNum;
	private int lastItemPatternNum;
	private int mapLv;
	private bool isTutorial;
	private int tutorialIndex;

	void Awake () {
		isScrolling = false;
		isTempSpeed = false;
		distance = 0f;
		patternNum = 0;
		lastItemPatternNum = 0;
		mapLv = 1;
	}

	void Update () {
		float move = GetScrollSpeed() * Time.deltaTime;
		if (move == 0f) { return; }

		distance -= move;
		for (int i = 0; i < roads.Count; i++) {
			if (roads[i]) {
				Vector3 pos = roads[i].transform.position;
				pos.x += move;
				roads[i].transform.position = pos;
			}
		}
		nextX += move;

		removePassedPatterns();
		layPatterns();
		updateMapLv();
	}

	/// <summary>
	/// Clears the road and lays it again from the start: the tutorial patterns first when asked,
	/// otherwise the first regular pattern, so the cart always starts on a plain road.
	/// </summary>
	public void RoadStart (bool isTutorial) {
		foreach (GameObject road in roads) {
			if (road) {
				Destroy(road);
			}
		}
		roads.Clear();
		this.isTutorial = isTutorial;
		tutorialIndex = 0;
		distance = 0f;
		patternNum = 0;
		lastItemPatternNum = 0;
		mapLv = 1;
		isTempSpeed = false;
		nextX = startX;
		layPatterns();
	}

	public void RegularScroll () {
		isScrolling = true;
	}

	/// <summary>
	/// Stops the road; a temporary speed set later does not move it until RegularScroll.
	/// </summary>
	public void EndScroll () {
		isScrolling = false;
		isTempSpeed = false;
	}

	public void SetTempSpeed (float speed) {
		isTempSpeed = true;
		tempSpeed = speed;
	}

	public void SetBackTempSpeed () {
		isTempSpeed = false;
	}

	public float GetScrollSpeed () {
		if (!isScrolling) {
			return 0f;
		}
		return isTempSpeed ? tempSpeed : regularSpeed;
	}

	public int GetDistance () {
		return (int)distance;
	}

	public int GetPetternNum () {
		return patternNum;
	}

	public int GetLastItemPatternNum () {
		return lastItemPatternNum;
	}

	public int GetMapLv () {
		return mapLv;
	}

	private void layPatterns () {
		while (nextX < layLimitX) {
			GameObject prefab;
			if (isTutorial && tutorialIndex < tutorialPatterns.Length) {
				prefab = tutorialPatterns[tutorialIndex];
				tutorialIndex++;
			} else if (patternNum == 0) {
				prefab = patterns[0];
			} else {
				prefab = patterns[Random.Range(0, patterns.Length)];
			}
			// Counted before the pattern is made, so its seeds see their own pattern's number.
			patternNum++;
			GameObject road = (GameObject)Instantiate(prefab, new Vector3(nextX, 0f, 0f), Quaternion.identity);
			roads.Add(road);

			RoadPattern rp = road.GetComponent<RoadPattern>();
			if (rp && rp.HasItem()) {
				lastItemPatternNum = patternNum;
			}
			nextX += patternWidth;
		}
	}

	private void removePassedPatterns () {
		for (int i = roads.Count - 1; i >= 0; i--) {
			if (!roads[i]) {
				roads.RemoveAt(i);
			} else if (roads[i].transform.position.x + patternWidth < removeX) {
				Destroy(roads[i]);
				roads.RemoveAt(i);
			}
		}
	}

	private void updateMapLv () {
		int lv = 1 + GetDistance() / lvUpDistance;
		if (lv > mapLv) {
			mapLv = lv;
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_LvUp();
		}
	}
}
