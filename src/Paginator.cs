using UnityEngine;

/// <summary>
/// Shows one of its pages at a time.
/// </summary>
public class Paginator : MonoBehaviour
{
	public GameObject[] pages;

	public void selectPage0()
	{
		SelectPage(0);
	}

	public void selectPage1()
	{
		SelectPage(1);
	}

	public void selectPage2()
	{
		SelectPage(2);
	}

	void SelectPage(int page)
	{
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].SetActive(i == page);
		}
	}
}
