using System;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class PopupDownloader : DotweenPopup
{
	public float Percent { set; get; }

	/// <summary>
	/// Empty body: onResult is never called.
	/// </summary>
	public void Downloader (string url, Action<bool> onResult)
	{
	}

	/// <summary>
	/// Empty body: neither callback is called.
	/// </summary>
	public void Downloader (string[] url, Action<bool> onStep, Action<bool> onResult)
	{
	}
}
