// Stand-in for the Lobi SDK's gameplay recording bridge (a screen-recording and video-posting
// service that cannot run here): keeps the recording settings, times a capture with Time.time,
// and answers the post screen's dismissal by SendMessage.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Kayac.Lobi.SDK {

	/// <summary>
	/// Nothing is recorded here, whereas the real SDK captures the screen and sound: the wipe, mic,
	/// volume and frame settings only appear in the start log, and a video is just the scaled
	/// seconds between start and stop. The dismissal callback is also sent at once, inside
	/// PresentLobiPost, rather than after the player closes a post screen.
	/// </summary>
	public static class LobiRecBridge {

		public enum LiveWipeStatus { None, InCamera, Icon }

		// A test sets this to false to stand for a device that cannot record.
		public static bool Supported = true;

		static bool IsCapturing;

		static string dismissObjectName;
		static string dismissMethodName;
		static LiveWipeStatus wipeStatus;
		static float wipeX;
		static float wipeY;
		static int wipeSize;
		static bool micEnabled;
		static float micVolume;
		static float gameSoundVolume;
		static int capturePerFrame;
		static float captureStartTime;
		static bool hasVideo;
		static float videoSeconds;
		static int postedVideos;

		static LobiRecBridge () {
			Reset();
		}

		public static void Reset () {
			Supported = true;
			IsCapturing = false;
			dismissObjectName = null;
			dismissMethodName = null;
			wipeStatus = LiveWipeStatus.None;
			wipeX = 0f;
			wipeY = 0f;
			wipeSize = 100;
			micEnabled = false;
			micVolume = 1f;
			gameSoundVolume = 1f;
			capturePerFrame = 1;
			captureStartTime = 0f;
			hasVideo = false;
			videoSeconds = 0f;
			postedVideos = 0;
		}

		public static void RegisterDismissingPostVideoViewNotification (string gameObjectName, string methodName) {
			dismissObjectName = gameObjectName;
			dismissMethodName = methodName;
		}

		public static bool IsSupported () {
			return Supported;
		}

		public static void SetLiveWipeStatus (LiveWipeStatus status) {
			wipeStatus = status;
		}

		public static void SetWipePositionX (float x) {
			wipeX = x;
		}

		public static void SetWipePositionY (float y) {
			wipeY = y;
		}

		public static void SetWipeSquareSize (int size) {
			wipeSize = size;
		}

		public static void SetMicEnable (bool enable) {
			micEnabled = enable;
		}

		public static void SetMicVolume (float volume) {
			micVolume = volume;
		}

		public static void SetGameSoundVolume (float volume) {
			gameSoundVolume = volume;
		}

		public static void SetCapturePerFrame (int frames) {
			capturePerFrame = frames;
		}

		public static void StartCapturing () {
			if (!Supported) {
				Debug.Log("[Lobi] capture not started: this device cannot record");
				return;
			}
			if (IsCapturing) {
				Debug.Log("[Lobi] capture already running");
				return;
			}
			IsCapturing = true;
			captureStartTime = Time.time;
			Debug.Log("[Lobi] capture started (wipe " + wipeStatus + " at " + Num(wipeX) + "," + Num(wipeY)
				+ " size " + wipeSize + ", mic " + (micEnabled ? "on (volume " + Num(micVolume) + ")" : "off")
				+ ", game sound " + Num(gameSoundVolume) + ", every " + capturePerFrame + " frames)");
		}

		public static void StopCapturing () {
			if (!IsCapturing) {
				return;
			}
			IsCapturing = false;
			videoSeconds = Time.time - captureStartTime;
			if (videoSeconds < 0f) {
				videoSeconds = 0f;
			}
			hasVideo = true;
			Debug.Log("[Lobi] capture stopped: " + videoSeconds.ToString("0.0", CultureInfo.InvariantCulture) + " s captured");
		}

		// Shows the post screen for the last finished capture; the player posts and dismisses it,
		// which uses up the video and calls back the registered method.
		public static void PresentLobiPost (string message, string imageUrl, long score, string category) {
			bool withVideo = hasVideo;
			string seconds = videoSeconds.ToString("0.0", CultureInfo.InvariantCulture);
			Debug.Log("[Lobi] post screen: \"" + message + "\" score " + score
				+ (withVideo ? " with " + seconds + " s video" : " without video"));
			if (withVideo) {
				postedVideos++;
				hasVideo = false;
			}

			if (dismissObjectName == null || dismissMethodName == null) {
				return;
			}
			GameObject target = GameObject.Find(dismissObjectName);
			if (target == null) {
				return;
			}
			var answer = new Dictionary<string, object>();
			answer["message"] = message;
			answer["score"] = score;
			answer["video_posted"] = withVideo;
			answer["video_seconds"] = withVideo ? (double) System.Math.Round(videoSeconds, 1) : 0.0;
			target.SendMessage(dismissMethodName, LitJson.JsonMapper.ToJson(answer));
		}

		public static void PresentLobiPlay () {
			Debug.Log("[Lobi] movie list screen opened (" + postedVideos + " video" + (postedVideos == 1 ? "" : "s") + " posted)");
		}

		static string Num (float value) {
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}
}
