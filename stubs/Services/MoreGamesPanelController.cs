// Stand-in for the maker's cross-promotion panel: its list comes from the maker's server, so the download
// always fails here; Show opens an empty panel object whose moreGamesCloseButton hides it; Show and Hide raise
// their events.
using System;
using UnityEngine;

namespace ZalderexMoreGames
{
	public class MoreGamesPanelController
	{
		static MoreGamesPanelController mInstance;

		public event Action showPanelEvent;
		public event Action hidePanelEvent;

		GameObject panel;

		static MoreGamesPanelController()
		{
			Engine.onReset += delegate { mInstance = null; };
		}

		public static MoreGamesPanelController Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new MoreGamesPanelController();
				}
				return mInstance;
			}
		}

		public void StartDataDownload()
		{
			Debug.Log("More games: data download failed (no server)");
		}

		public bool isSuccessDataDonloaded()
		{
			return false;
		}

		public void Show()
		{
			if (panel == null)
			{
				panel = new GameObject("MoreGamesPanel");
				GameObject close = new GameObject("moreGamesCloseButton");
				close.transform.parent = panel.transform;
				close.AddComponent<CloseButton>();
			}
			Debug.Log("More games: panel shown (no games listed)");
			if (showPanelEvent != null)
			{
				showPanelEvent();
			}
		}

		public void Hide()
		{
			if (panel != null)
			{
				UnityEngine.Object.Destroy(panel);
				panel = null;
			}
			Debug.Log("More games: panel hidden");
			if (hidePanelEvent != null)
			{
				hidePanelEvent();
			}
		}

		class CloseButton : MonoBehaviour
		{
			void OnClick()
			{
				Instance.Hide();
			}
		}
	}
}
