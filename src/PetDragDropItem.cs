using UnityEngine;

/// <summary>
/// A pet row of the roster being dragged. The roster holds its refresh while the row is dragged; a
/// release over another pet row moves this pet to that row's place.
/// </summary>
public class PetDragDropItem : UIDragDropItem
{
	protected override void OnDragDropStart()
	{
		base.OnDragDropStart();
		RoleListScene.instance.IsDragging = true;
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);

		if (surface != null && surface != this.gameObject && surface.name.StartsWith("PetItemContainer"))
		{
			RoleListScene.instance.UpdateSortList(this.GetIndex(this.gameObject), this.GetIndex(surface));
		}

		RoleListScene.instance.IsDragging = false;
	}

	// A row's IndexLabel holds its place in the roster.
	private int GetIndex(GameObject go)
	{
		return int.Parse(go.transform.FindChild("IndexLabel").GetComponent<UILabel>().text);
	}
}
