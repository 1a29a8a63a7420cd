using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class PopupDownloader : DotweenPopup
{
	public float Percent { set; get; }

	/// <summary>
	/// Downloads url; Percent follows the progress, onResult gets whether it succeeded.
	/// </summary>
	public void Downloader (string url, Action<bool> onResult)
	{
		StartCoroutine (Download (url, onResult));
	}

	/// <summary>
	/// Downloads the urls in turn: onStep after each, onResult whether all succeeded at the end.
	/// </summary>
	public void Downloader (string[] url, Action<bool> onStep, Action<bool> onResult)
	{
		StartCoroutine (DownloadAll (url, onStep, onResult));
	}

	IEnumerator Download (string url, Action<bool> onResult)
	{
		var www = new WWW (url);
		while (!www.isDone) {
			Percent = www.progress;
			yield return null;
		}
		Percent = www.progress;
		onResult (string.IsNullOrEmpty (www.error));
	}

	IEnumerator DownloadAll (string[] url, Action<bool> onStep, Action<bool> onResult)
	{
		bool all = true;
		for (int i = 0; i < url.Length; i++) {
			bool success = false;
			yield return Download (url[i], result => success = result);
			all &= success;
			onStep (success);
		}
		onResult (all);
	}
}
