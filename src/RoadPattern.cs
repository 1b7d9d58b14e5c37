using UnityEngine;

/// <summary>
/// Root of each road pattern. ItemSupplyer marks the pattern when it places an item, and
/// ScrollManager reads the mark to space the items out.
/// </summary>
public class RoadPattern : MonoBehaviour {
	private bool hasItem = false;

	public void SetHasItem (bool val) {
		hasItem = val;
	}

	public bool HasItem () {
		return hasItem;
	}
}
