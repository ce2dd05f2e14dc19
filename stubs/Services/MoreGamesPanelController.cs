// Stand-in for the maker's cross-promotion panel: its list comes from the maker's server, so the download
// always fails here; Show and Hide only raise their events.
using System;
using UnityEngine;

namespace ZalderexMoreGames
{
	public class MoreGamesPanelController
	{
		static MoreGamesPanelController mInstance;

		public event Action showPanelEvent;
		public event Action hidePanelEvent;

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
			if (showPanelEvent != null)
			{
				showPanelEvent();
			}
		}

		public void Hide()
		{
			if (hidePanelEvent != null)
			{
				hidePanelEvent();
			}
		}
	}
}
