// Stand-in for the TGSDK ad service: one ad is ready after each PreloadAd, and showing it only prints a line.
// Like the real SDK, the callbacks come later (in the next frame), never inside ShowAd.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
	public static class TGSDK
	{
		public static Action<string> AdRewardSuccessCallback;
		public static Action<string> AdRewardFailedCallback;
		public static Action<string> AdCloseCallback;

		// The ad server's scene settings: the scenes that are rewarded videos.
		public static List<string> reward_scenes = new List<string>();

		public static string app_id;
		public static bool initialized;
		public static bool ad_ready;

		public static void Initialize(string appId)
		{
			app_id = appId;
			initialized = true;
		}

		public static void PreloadAd()
		{
			if (initialized)
			{
				ad_ready = true;
			}
		}

		public static bool CouldShowAd(string scene)
		{
			return ad_ready;
		}

		public static void ShowAd(string scene)
		{
			if (!ad_ready)
			{
				return;
			}
			ad_ready = false;
			Console.WriteLine("ad shown " + scene);
			GameObject ad_object = new GameObject("TGSDK");
			TGSDK_Ad_Callbacks callbacks = ad_object.AddComponent<TGSDK_Ad_Callbacks>();
			callbacks.scene = scene;
			callbacks.shown_frame = Host.frame_count;
		}
	}

	public class TGSDK_Ad_Callbacks : MonoBehaviour
	{
		public string scene;
		public int shown_frame;

		bool called;

		void Update()
		{
			if (called || Host.frame_count == shown_frame)
			{
				return;
			}
			called = true;
			if (TGSDK.reward_scenes.Contains(scene) && TGSDK.AdRewardSuccessCallback != null)
			{
				TGSDK.AdRewardSuccessCallback(scene);
			}
			if (TGSDK.AdCloseCallback != null)
			{
				TGSDK.AdCloseCallback(scene);
			}
			Destroy(gameObject);
		}
	}
}
