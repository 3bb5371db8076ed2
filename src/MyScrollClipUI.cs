using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Paged list inside a clipped panel: pageGrid holds one child per page, pages are pageWidth apart,
/// and the grid slides so that only the current page shows. Pages are numbered from 1.
/// </summary>
public class MyScrollClipUI : MonoBehaviour {

	public delegate void PageChanged(int curPage, int totalPage);

	public PageChanged pageChanged;

	/// <summary>
	/// How many entries one page holds; the owner fills each page with this many children.
	/// </summary>
	public int OnePageCount = 4;

	public UIGrid pageGrid;
	public GameObject pagePrefab;
	public float pageWidth = 400f;
	public float moveTime = 0.3f;

	private int totalPage = 0;
	private int curPage = 1;
	private Vector3 gridStartPos;

	void Awake () {
		gridStartPos = pageGrid.transform.localPosition;
	}

	/// <summary>
	/// Makes sure total pages exist, reusing pages made earlier, and shows page cur at once.
	/// </summary>
	public void InitMyScrollView(int total, int cur) {
		totalPage = total;

		while (pageGrid.transform.childCount < totalPage) {
			GameObject page = NGUITools.AddChild(pageGrid.gameObject, pagePrefab);
			page.name = "page" + pageGrid.transform.childCount.ToString("D2");
		}
		// Pages beyond the total are kept for later but hidden.
		for (int i = 0; i < pageGrid.transform.childCount; i++) {
			pageGrid.transform.GetChild(i).gameObject.SetActive(i < totalPage);
		}
		pageGrid.Reposition();

		curPage = Mathf.Clamp(cur, 1, Mathf.Max(1, totalPage));
		pageGrid.transform.localPosition = PagePosition(curPage);
		if (pageChanged != null) {
			pageChanged(curPage, totalPage);
		}
	}

	/// <summary>
	/// Null when the page does not exist.
	/// </summary>
	public Transform GetTransformByPage(int page) {
		if (page < 1 || page > totalPage || page > pageGrid.transform.childCount) {
			return null;
		}
		return pageGrid.transform.GetChild(page - 1);
	}

	public void MoveNextPage() {
		if (curPage < totalPage) {
			MoveToPage(curPage + 1);
		}
	}

	public void MovePrePage() {
		if (curPage > 1) {
			MoveToPage(curPage - 1);
		}
	}

	void MoveToPage(int page) {
		curPage = page;
		TweenPosition.Begin(pageGrid.gameObject, moveTime, PagePosition(curPage));
		if (pageChanged != null) {
			pageChanged(curPage, totalPage);
		}
	}

	Vector3 PagePosition(int page) {
		return gridStartPos - new Vector3((page - 1) * pageWidth, 0f, 0f);
	}
}
